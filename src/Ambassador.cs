/*
 * Plays the serialized vanish effect at the piece's position whenever its logic piece fires
 * OnVanish; the hook is registered when the piece logic is initialised.
 */
using UnityEngine;
using System.Collections;

public class Ambassador : MonsterView<LogicAmbassadorPiece>
{
	[SerializeField] private FX _vanishFX;
	
	#region Metodos Predefenidos

	protected override void InitPieceLogic()
	{
		base.InitPieceLogic();
		
		LogicEnemy.OnVanish.Register(PlayVanish);
	}

	protected override IEnumerator PieceDemonstration ()
	{
		yield return null;
	}
	
	#endregion

	
	void PlayVanish()
	{
		_vanishFX.PlayFx(transform.position);
	}
}
