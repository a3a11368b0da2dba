/*
 * Treasure snail view. It plays its vanish effect when the logic piece fires OnVanish. Each frame
 * it writes "<" plus the moves left into a text mesh, finding the mesh among its children if none
 * is assigned. Its demonstration just waits forever.
 */
using System.Collections;
using UnityEngine;

public class TreasureSnail : MonsterView<LogicTreasureSnailPiece>
{
	[SerializeField]
	private tk2dTextMesh m_text;
	[SerializeField]
	private StackFX m_vanishFX;
	
	protected override void InitPieceLogic() 
	{
		base.InitPieceLogic();
		m_vanishFX.RegisterOnTrigger(LogicEnemy.OnVanish, transform);
	}
	
	protected override IEnumerator PieceDemonstration() 
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
		}
	}
	
	protected override void Update() 
	{
		base.Update();
		// The lookup repeats every frame until a text mesh is found.
		if (m_text == null)
			m_text = GetComponentInChildren<tk2dTextMesh>();
		if(m_text != null)
			m_text.SetLocalizedText("<" + LogicEnemy.MovesLasting);
	}
}
