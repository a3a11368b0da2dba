using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part for one level. It chooses the level, runs frames on the
/// engine stand-in and hands the moves read from standard input to the run.
/// </summary>
public static class Program
{
    public const float FRAME_SECONDS = 0.1f;
    private const string USAGE = "moves: drag X1 Y1 X2 Y2 | tap X Y | item N | wait N | retry (after a fail)";
    private const string HELP_MESSAGE = "HelpMessage(Clone)";

    /// <summary>
    /// Remembers the help messages already printed, so each one appears only once over all board
    /// prints.
    /// </summary>
    private static readonly HashSet<tk2dTextMesh> s_helpShown = new HashSet<tk2dTextMesh>();

    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        string level = "Act1Level1-1";
        int? rank = null;
        // Arguments are taken in pairs, so a lone trailing argument is ignored. An unknown flag
        // exits with 2, and a rank that is not a number makes int.Parse throw.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = Path.GetFullPath(args[i + 1]); break;
                case "--level": level = args[i + 1]; break;
                case "--valhalla": rank = int.Parse(args[i + 1]); break;
                default:
                    Console.Error.WriteLine("usage: [--data DIR] [--level NAME | --valhalla RANK]");
                    return 2;
            }
        }
        // This is set before ChooseLevel, which already reads the party's progression.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);

        // A rank wins over --level whatever their order. An unknown level name exits with 1.
        if (rank != null)
        {
            BoardHost.ChooseValhalla(rank.Value);
        }
        else if (!BoardHost.ChooseLevel(level))
        {
            Console.Error.WriteLine("no level named " + level);
            return 1;
        }
        Play(Console.In, Console.Out);
        return 0;
    }

    public static BoardHost Play(TextReader input, TextWriter output)
    {
        // AddComponent runs Awake at once, so the output set next replaces the console writer that
        // Awake installed.
        var host = new GameObject("Board").AddComponent<BoardHost>();
        host.Output = output;
        Settle(host);
        PrintBoard(host, output);

        string line;
        while (!host.Completed && (line = input.ReadLine()) != null)
        {
            if (host.Failed)
            {
                if (line.Trim() != "retry")
                {
                    break;
                }
                host.Retry();
            }
            else if (!Move(host, line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
            {
                // An invalid move prints the usage and skips settling and printing.
                output.WriteLine(USAGE);
                continue;
            }
            Settle(host);
            PrintBoard(host, output);
        }

        foreach (IVikingData data in PartyManager.Party.Pool)
        {
            output.WriteLine(data.Name + ": " + data.XP + " XP, level " + data.CalculateLevel());
        }
        PartyManager.RequestSave();
        // The frames run after RequestSave and before the save path is printed.
        RunFrames(15);
        output.WriteLine("party saved to " + Application.persistentDataPath);
        return host;
    }

    /// <summary>
    /// Every word after the first must be a non-negative integer; anything else becomes -1 and
    /// rejects the move. For example, "tap 3 x" gives [3, -1] and returns false, while "item 2"
    /// selects slot index 1.
    /// </summary>
    private static bool Move(BoardHost host, string[] words)
    {
        int[] n = words.Skip(1).Select(w => { int v; return int.TryParse(w, out v) ? v : -1; }).ToArray();
        if (n.Any(v => v < 0) || words.Length == 0)
        {
            return false;
        }
        switch (words[0])
        {
            case "drag":
                if (n.Length != 4)
                {
                    return false;
                }
                host.Run.Drag(new PiecePosition(n[0], n[1]), new PiecePosition(n[2], n[3]));
                return true;
            case "tap":
                if (n.Length != 2)
                {
                    return false;
                }
                host.Run.Tap(new PiecePosition(n[0], n[1]));
                return true;
            case "item":
                // Items are numbered 1 to 5 for the player and map to slots 0 to 4.
                if (n.Length != 1 || n[0] < 1 || n[0] > 5)
                {
                    return false;
                }
                host.SelectItem(n[0] - 1);
                return true;
            case "wait":
                if (n.Length != 1)
                {
                    return false;
                }
                RunFrames(n[0]);
                return true;
        }
        return false;
    }

    /// <summary>
    /// Runs one frame, then at most 1000 more while the host is busy or a dialog is open, answering
    /// dialogs before each one. The cap stops a stack that never empties from hanging the loop.
    /// </summary>
    private static void Settle(BoardHost host)
    {
        RunFrames(1);
        for (int i = 0; i < 1000 && (host.Busy || DialogService.HasDialog); i++)
        {
            AnswerDialogs(host.Output);
            RunFrames(1);
        }
        // One frame on the empty stack, as the player has between moves: BoardHost's ticker then
        // closes the move and gives its XP (XpAcumulator.EventsOver) before the party is shown.
        RunFrames(1);
    }

    // The player's part while the level waits on a dialog: press OK on each message (a piece's
    // description, a popup) and tap through a speech balloon, as InGameGestureManager's tap does.
    private static void AnswerDialogs(TextWriter output)
    {
        // Closes message dialogs one at a time. Each closed dialog gets up to 100 frames for Unity
        // to destroy it; the null test follows Unity's destroyed-object comparison. A dialog that
        // is not a MessageDialog stops the loop, and an active speech balloon is skipped
        // afterwards.
        while (DialogService.HasDialog)
        {
            MessageDialog dialog = DialogService.m_dialogs.OfType<MessageDialog>().FirstOrDefault();
            if (dialog == null)
            {
                break;
            }
            tk2dTextMesh text = dialog.GetComponentInChildren<tk2dTextMesh>(true);
            output.WriteLine("message: " + (text != null ? text.text : dialog.name));
            dialog.Close();
            for (int i = 0; i < 100 && dialog != null; i++)
            {
                RunFrames(1);
            }
        }
        if (DialogSystem.IsActive)
        {
            DialogSystem.Skip();
        }
    }

    public static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            StandIn.RunFrame(FRAME_SECONDS);
        }
    }

    private static void PrintBoard(BoardHost host, TextWriter output)
    {
        // Searches the scene again on every print, so help messages created by the last move are
        // found.
        foreach (tk2dTextMesh help in UnityEngine.Object.FindObjectsOfType(typeof(tk2dTextMesh)))
        {
            if (help.name == HELP_MESSAGE && s_helpShown.Add(help))
            {
                output.WriteLine("message: " + help.text);
            }
        }
        ILogicBoard board = host.Run.Board;
        // DebugState writes to Console.Error. The error writer is swapped for a buffer, put back,
        // and the "[Log] " prefixes are stripped from what was captured.
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        board.DebugState();
        Console.SetError(error);
        output.Write(log.ToString().Replace("[Log] ", string.Empty));

        // Like CollectAllDrops, this lists only drops at positions that hold a piece.
        foreach (IPiece piece in board)
        {
            foreach (IDrop drop in board.GetDrops(piece.Position).Where(d => !d.IsCollected))
            {
                output.WriteLine("drop " + drop.Name + " at " + piece.Position);
            }
        }
    }
}
