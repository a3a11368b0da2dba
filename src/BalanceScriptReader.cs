/*
 * Parses text balance scripts into slot balances. Read skips leading punctuation and then takes
 * one of two paths: a braced list of bracketed entries goes through ReadCustom, and a bare word is
 * treated as a single piece code by ReadUnique. Each bracketed entry becomes a piece and a weight,
 * with piece codes resolved by PieceUtils.Interpret.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


public class BalanceScriptReader
{
    public static ISlotBalance ReadUnique(string script)
    {
        var piece = PieceUtils.Interpret(script);
        return (piece != null) ? new SlotBalanceCapsule(piece.Value) : SlotBalanceCapsule.NULL;
    }

    public static ISlotBalance ReadCustom(string script)
    {
        var newWeighs = new Dictionary<PieceUtils.EType, float>();
        // Scans for each '[' ... ']' pair in turn. For example, "[X,2][Y]" yields two entries, and
        // the second gets the default weight 1. An unclosed '[' runs to the end of the string.
        for (int i = 0; i < script.Length; )
        {
            while (i < script.Length && script[i] != '[') i++;
            var end = i;
            while (end < script.Length && script[end] != ']') end++;
            // A gap of 1 or less skips empty "[]" pairs. It also skips the end-of-string case
            // where no further '[' was found, since end then equals i.
            if (end - i > 1)
            {
                var val = 1f;
                var piece = PieceUtils.EType.EMPTY;
                var ok = ReadBalanceValue(script.Substring(i + 1, end - (i + 1)), out piece, out val);
                // Only the first entry for a piece is kept; later duplicates are only logged.
                if (ok)
                    if (newWeighs.ContainsKey(piece))
                        Debug.LogWarning("Duplicated piece on balance");
                    else
                        newWeighs.Add(piece, val);
            }
            i = end + 1;
        }
        return new SlotBalanceCapsule(newWeighs);
    }



    public static ISlotBalance Read(string script)
    {
        int i = 0;
        while (i < script.Length && script[i] != '{' && !char.IsLetterOrDigit(script[i])) i++;
        if (i == script.Length)
            return new SlotBalanceCapsule();

        int end = i + 1;
        if (script[i] == '{')
        {
            while (end < script.Length && script[end] != '}') end++;
            // If no '}' follows, everything after the '{' is used.
            return ReadCustom(script.Substring(i + 1, end - (i + 1)));
        }
        else if (char.IsLetterOrDigit(script[i]))
        {
            // Only the first space-separated word from this point is taken as the piece code.
            return ReadUnique(script.Substring(i, script.Length - i).Split(' ')[0]);
        }
        return new SlotBalanceCapsule();
    }

    private static bool ReadBalanceValue(string data, out PieceUtils.EType piece, out float val)
    {
        val = 1;
        piece = PieceUtils.EType.EMPTY;

        // Commas, pipes and spaces all separate fields, so "X,2", "X|2" and "X 2" are read alike.
        var words = data.Split(new[] { ',', '|', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return false;
        var pie = PieceUtils.Interpret(words[0]);
        // An unrecognised code becomes EMPTY but still counts as success.
        piece = pie ?? PieceUtils.EType.EMPTY;
        if (words.Length <= 1)
            return true;
        // Words after the second are ignored. A malformed weight makes float.Parse throw.
        val = float.Parse(words[1], CultureInfo.InvariantCulture);
        return true;
    }
    
}
