/*
 * Keeps a tk2d text mesh showing the name of the viking at a fixed party slot, setting and
 * committing the text only when the name changes.
 */
using UnityEngine;

public class VikingPartyMemberName : AttachedComponent<tk2dTextMesh>
{
	[SerializeField]
    private int m_vikingPartyPosition;
	
	void Update()
	{
		var vv = PartyManager.Party.GetVikingData (m_vikingPartyPosition);

		string actual = vv.Name;

		if(Attached.text != actual)
		{
			Attached.text = actual;
			Attached.Commit();
		}
	}
}
