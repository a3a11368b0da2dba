/*
 * Keeps a text mesh showing the party's fuel. Start writes the current value, and Update polls it
 * each frame, rewriting the text on change. When a delta prefab is set, Update also spawns it at
 * this object's position showing the signed difference.
 */
using UnityEngine;

public class FuelTextSetter : AttachedComponent<tk2dTextMesh>
{
    ulong m_lastSetted;

    [SerializeField]
    GameObject m_fuelDelta;

    // Use this for initialization
    void Start()
    {

        ulong val = PartyManager.Party.Economy.Fuel;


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
        ulong fuel = PartyManager.Party.Economy.Fuel;
        if (fuel != m_lastSetted)
        {
            // Both ulongs are cast to long before subtracting, so a drop gives a negative delta;
            // for example, 120 to 95 yields -25.
            long delta = (long)fuel - (long)m_lastSetted;

            SetText(fuel);

            if (m_fuelDelta)
            {
                GameObject levelUp = (GameObject)GameObject.Instantiate(m_fuelDelta, transform.position, Quaternion.identity);

                tk2dTextMesh text = levelUp.GetComponentInChildren<tk2dTextMesh>();

                text.SetLocalizedText((delta < 0 ? "GR<->NC<" : "GY<+>NC<") + Mathf.Abs(delta));
            }
        }
    }
}
