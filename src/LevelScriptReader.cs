/*
 * Parses a plain-text level script into per-stage board layouts, scripted event lists, death-level
 * markers and opening or ending cutscenes. The constructor walks the text once through
 * ReadNextValidLine. Each stage block is optional '+' parameter lines and cutscene headers, then
 * five rows of up to nine piece tokens, then event groups ending at a line containing '*' or at
 * end of text. Every result is keyed by stage index, the position of that stage's layout in
 * LevelLayouts.
 */
using System;
using System.IO;
using System.Collections.Generic;

using UnityEngine;

public class LevelScriptReader
{
    static Dictionary<string, int> rf;
    List<Dictionary<PiecePosition, PieceUtils.EType>> m_layouts = new List<Dictionary<PiecePosition, PieceUtils.EType>>();
    /// <summary>
    /// Indices of stages flagged as death levels. One entry is added per matching token, so the
    /// same index can appear more than once.
    /// </summary>
    List<int> m_deathLevels = new List<int>();

    //이벤트 정보.
    List<List<LevelEvent>> m_events = new List<List<LevelEvent>>();

    //컷씬
    Dictionary<int, List<CutSceneSlide>> m_openingCutscenes = new Dictionary<int, List<CutSceneSlide>>();
    Dictionary<int, List<CutSceneSlide>> m_endingCutscenes = new Dictionary<int, List<CutSceneSlide>>();

    public LevelScriptReader(string text)
    {
        int lineCount = 0;
        var sr = new StringReader(text);

        string line = ReadNextValidLine(sr, ref lineCount);

        while (line != null)
        {
            // The stage being built gets the next layout index, so parameters and cutscenes read
            // before its rows attach to it.
            int currentLayoutIdx = m_layouts.Count;

            // Header lines are consumed here. The first line that is neither a '+' line nor a
            // cutscene keyword is taken as the first board row.
            while (line[0] == '+' || IsOpeningCutScene(line) || IsEndingCutScene(line))
            {
                if (line[0] == '+')
                {
                    // Tokens split on spaces, '+' and '|'. So '+ dl | death' yields 'dl' and
                    // 'death' and adds this stage to m_deathLevels twice.
                    var split = line.Split(new string[] { " ", "+", "|" }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (var s in split)
                    {
                        switch (s.ToLower())
                        {
                            case "deathlevel":
                            case "dl":
                            case "death":
                                m_deathLevels.Add(currentLayoutIdx);
                                break;
                            default:
                                Debug.LogError("Unreconizable level parameter: " + s + " at line(" + lineCount + ")");
                                break;
                        }
                    }
                }
                else
                {
                    Dictionary<int, List<CutSceneSlide>> cutscenes = IsOpeningCutScene(line) ? m_openingCutscenes : m_endingCutscenes;
                    // A cutscene header is followed by a slide count, then that many lines of
                    // 'time background textKey'. Time uses the invariant culture, so '1.5' parses
                    // the same under any locale.
                    int pageCount = int.Parse(ReadNextValidLine(sr, ref lineCount));
                    List<CutSceneSlide> slides = new List<CutSceneSlide>();
                    for (int i = 0; i < pageCount; i++)
                    {
                        line = ReadNextValidLine(sr, ref lineCount);
                        string[] slideParam = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                        float time = float.Parse(slideParam[0], System.Globalization.CultureInfo.InvariantCulture);
                        string bg = slideParam[1];
                        string textKey = slideParam[2];

                        slides.Add(new CutSceneSlide(time, bg, textKey));
                    }
                    // A second cutscene of the same kind for one stage replaces the first.
                    cutscenes[currentLayoutIdx] = slides;
                }
                line = ReadNextValidLine(sr, ref lineCount);
            }

            List<PieceUtils.EType> list = new List<PieceUtils.EType>();
            AddToLayout(list, line);

            for (int i = 1; i < 5; ++i)
            {
                AddToLayout(list, ReadNextValidLine(sr, ref lineCount));
            }

            var layout = new Dictionary<PiecePosition, PieceUtils.EType>();
            for (int i = 0; i < list.Count; ++i)
            {
                // Flat index i maps to column i % 9 and row 4 - i / 9, so the first text row
                // becomes Y=4 and the fifth Y=0. For example, i = 10 gives (1, 3).
                layout.Add(new PiecePosition(i % 9, 4 - i / 9), list[i]);
            }

            m_layouts.Add(layout);


            // Each event group opens with a line of three counts (create, death, move), followed
            // by that many raw lines in that order.
            line = ReadNextValidLine(sr, ref lineCount);
            List<LevelEvent> events = new List<LevelEvent>();
            while (line != null && !line.Contains("*"))
            {
                string[] nums = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                // A line with fewer than three tokens ends this stage's events. That line is then
                // dropped by the read at the end of the outer loop, just like a '*' line.
                if (nums.Length < 3) break;

                int createCount = Convert.ToInt32(nums[0]);
                int deathCount = Convert.ToInt32(nums[1]);
                int moveCount = Convert.ToInt32(nums[2]);

                List<string> createInfo = new List<string>();
                List<string> deathInfo = new List<string>();
                List<string> moveInfo = new List<string>();

                for (int i = 0; i < createCount; i++)
                {
                    createInfo.Add(ReadNextValidLine(sr, ref lineCount));
                }

                for (int i = 0; i < deathCount; i++)
                {
                    deathInfo.Add(ReadNextValidLine(sr, ref lineCount));
                }

                for (int i = 0; i < moveCount; i++)
                {
                    moveInfo.Add(ReadNextValidLine(sr, ref lineCount));
                }

                events.Add(new LevelEvent(createInfo, deathInfo, moveInfo));
                line = ReadNextValidLine(sr, ref lineCount);
            }

            m_events.Add(events);

            // Reads past the line that ended the events, to the first line of the next stage or
            // null to stop.
            line = ReadNextValidLine(sr, ref lineCount);
        }
    }

    public int StageCount
    {
        // Each pass of the constructor adds one layout and one event list, so both counts match
        // here.
        get { return Mathf.Max(m_layouts.Count, m_events.Count); }
    }

    /// <summary>
    /// Appends exactly nine entries per row. Missing tokens become '-', tokens that
    /// PieceUtils.Interpret maps to null become EMPTY, and tokens past the ninth are ignored.
    /// </summary>
    public void AddToLayout(List<PieceUtils.EType> layout, string line)
    {
        string[] types = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < 9; ++i)
        {
            layout.Add(PieceUtils.Interpret(types.Length > i ? types[i] : "-") ?? PieceUtils.EType.EMPTY);
        }
    }

    private bool IsOpeningCutScene(string val)
    {
        return val.ToLower() == "opencutscene" || val.ToLower() == "opening" || val.ToLower() == "open";
    }

    private bool IsEndingCutScene(string val)
    {
        return val.ToLower() == "endcutscene" || val.ToLower() == "ending" || val.ToLower() == "end";
    }

    /// <summary>
    /// Returns the next non-empty line that does not start with '#', or null at end of text.
    /// lineCount includes skipped lines, so error messages give the real line number.
    /// </summary>
    private string ReadNextValidLine(StringReader r, ref int lineCount)
    {
        string line = r.ReadLine();
        ++lineCount;
        while (line != null && (line.Length == 0 || line[0] == '#'))
        {
            line = r.ReadLine();
            ++lineCount;
        }
        return line;
    }

    public Dictionary<int, List<CutSceneSlide>> OpeningCutscenes
    {
        get { return m_openingCutscenes; }
    }

    public Dictionary<int, List<CutSceneSlide>> EndingCutscenes
    {
        get { return m_endingCutscenes; }
    }

    public List<Dictionary<PiecePosition, PieceUtils.EType>> LevelLayouts
    {
        get { return m_layouts; }
    }

    public List<int> DeathLevels
    {
        get { return m_deathLevels; }
    }

    public List<List<LevelEvent>> LevelEvents
    {
        get { return m_events; }
    }
}
