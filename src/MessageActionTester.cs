/*
 * Inspector-driven test harness. Ticking m_createOne starts and keeps a MessageAction built from
 * m_message. Setting the matching m_stop entry stops that action and removes both entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageActionTester : MonoBehaviour {

    public bool m_createOne;
    public List<bool> m_stop = new List<bool>();
    private List<ILevelAction> m_action = new List<ILevelAction>();

    public string m_message = "DragToExitAdvice";


	// Update is called once per frame
	void Update () {
        if (m_createOne) {
            m_createOne = false;
            ILevelAction l = new MessageAction(m_message, null);
            l.Start();
            m_action.Add(l);
        }

        // Walks backwards so RemoveAt keeps the lower indices valid. m_stop is padded with false
        // so every action has a flag.
        for (int i = m_action.Count - 1; i >= 0; i--) {
            while (m_stop.Count <= i) {
                m_stop.Add(false);
            }
            if (m_stop[i] == true) {
                m_action[i].Stop();
                m_action.RemoveAt(i);
                m_stop.RemoveAt(i);
            }
        }
	}
}
