/*
 * Holds a one-time initialization flag: the first Init call sets it, and later calls return early.
 */
using System.Collections.Generic;
using UnityEngine;

public static class HelpSystem
{
    private static List<List<LevelEvent>> m_levelEvents;
    private static bool m_inited = false;
    private static int m_lastLevelSetted = -1;

    public static void Init()
    {
        if (m_inited)
        {
            return; //Already Inited
        }
        m_inited = true;
    }
}
