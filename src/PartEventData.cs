/*
 * Parses a small text script held in _code into a LevelEvent. The first line that is neither empty
 * nor a comment holds three counts. That many following lines become start, finish and complete
 * action strings, in that order. Empty lines and lines starting with # are skipped everywhere.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PartEventData
{
    [SerializeField]
    private string _code;

    public PartEventData()
    {

    }

    public ILevelEvent Build()
    {
        return Interpret();
    }


    private ILevelEvent Interpret()
    {

        StringReader reader = new StringReader(_code);
        int lineCount = 0;
        string wholeLine = ReadNextValidLine(reader, ref lineCount);

        // Example header "2 0 1": the next two valid lines are start actions, there are no finish
        // actions, and the line after those is the single complete action.
        string[] split = wholeLine.Split(new string[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);

        int start = System.Convert.ToInt32(split[0]);
        int finish = System.Convert.ToInt32(split[1]);
        int complete = System.Convert.ToInt32(split[2]);

        List<string> startActions = new List<string>();
        List<string> finishActions = new List<string>();
        List<string> completeActions = new List<string>();

        for (int i = 0; i < start; i++)
        {
            startActions.Add(ReadNextValidLine(reader, ref lineCount));
        }

        for (int i = 0; i < finish; i++)
        {
            finishActions.Add(ReadNextValidLine(reader, ref lineCount));
        }

        for (int i = 0; i < complete; i++)
        {
            completeActions.Add(ReadNextValidLine(reader, ref lineCount));
        }

        return new LevelEvent(startActions, finishActions, completeActions);
    }

    /// <summary>
    /// Returns null at the end of the text, so a script shorter than its counts adds null entries.
    /// lineCount includes skipped lines.
    /// </summary>
    private string ReadNextValidLine(StringReader r, ref int lineCount)
    {
        string line = r.ReadLine();
        lineCount++;
        while (line != null && (line.Length == 0 || line[0] == '#'))
        {
            line = r.ReadLine();
            lineCount++;
        }
        return line;
    }
}
