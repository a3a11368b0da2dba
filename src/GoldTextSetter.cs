/*
 * Keeps a text mesh showing the party's gold. Start writes the current value, and Update polls it
 * each frame, rewriting the text on change. When a delta prefab is set, Update also spawns it at
 * this object's position showing the signed difference.
 */
using UnityEngine;

public class GoldTextSetter : AttachedComponent<tk2dTextMesh>
{
    ulong m_lastSetted;

    [SerializeField]
    GameObject m_goldDelta;

    // Use this for initialization
    void Start()
    {

        ulong val = PartyManager.Party.Economy.Gold;


        SetText(val);
    }

    void SetText(ulong val)
    {
        Attached.text = val.ToString();
        Attached.Commit();

        m_lastSetted = val;
    }

    // Update is called once per frame
    void Update()
    {
        ulong gold = PartyManager.Party.Economy.Gold;
        if (gold != m_lastSetted)
        {
            // Both ulongs are cast to long before subtracting, so spending gives a negative delta;
            // for example, 500 to 350 yields -150.
            long delta = (long)gold - (long)m_lastSetted;

            SetText(gold);

            if (m_goldDelta)
            {
                GameObject levelUp = (GameObject)GameObject.Instantiate(m_goldDelta, transform.position, Quaternion.identity);

                tk2dTextMesh text = levelUp.GetComponentInChildren<tk2dTextMesh>();

                text.SetLocalizedText((delta < 0 ? "GR<->NC<" : "GY<+>NC<") + Mathf.Abs(delta));
            }
        }
    }
}
