/*
 * Turns a whitespace-separated layout script into a LevelLayout covering a 9-by-6 grid of slots.
 * Each word is either a braced inline balance, which may span several words, or a name. A name is
 * looked up in the known balances and otherwise read as a single piece code.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayoutScriptReader {
	
	static readonly System.Char[] SEPARATORS = new char[] { ' ', '\n', '\r', '\t' };

    public static ILevelLayout Read(string script)
    {
        return Read(script, null);
    }
	
	public static ILevelLayout Read(string script, Dictionary<string, ISlotBalance> knowBalances)
	{
		var layout = new Dictionary<PiecePosition, ISlotBalance>();
		// Nothing adds to pieceCap, so every Cap lookup on the result returns int.MaxValue.
		var pieceCap = new Dictionary<PieceUtils.EType, int>();
		string[] words = script.Split(SEPARATORS, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0, j = 0; i < words.Length && j < 54; j++) 
		{
            // Slots fill row by row from the top. j 0 to 8 fill row 4, j 9 gives (0,3), and j 53
            // gives (8,-1).
            PiecePosition pos = new PiecePosition(j % 9, 4 - j / 9);
            ISlotBalance bal = ReadBalance(words, ref i, knowBalances);
            layout.Add(pos, bal);
		}

		return new LevelLayout(layout, pieceCap);
	}

	static ISlotBalance ReadBalance(string[] words, ref int pos, Dictionary<string, ISlotBalance> knowBalances)
	{
        ISlotBalance res = SlotBalanceCapsule.NULL;
        if (words.Length == 0 || pos >= words.Length)
			return res;

        if (words[pos].Length > 0 && words[pos][0] == '{')
        {
            var code = words[pos];
            // Words are joined without spaces until one ends in '}'.
            while (words[pos][words[pos].Length - 1] != '}')
            {
                pos++;
                code += words[pos];
            }
			pos++;
            res = BalanceScriptReader.Read(code) as SlotBalanceCapsule;

		} 
		else
		{
			if (knowBalances == null || !knowBalances.TryGetValue(words[pos], out res))
			    res = BalanceScriptReader.ReadUnique(words[pos]) as SlotBalanceCapsule;
			pos++;
		}



		return res;
	}
}
