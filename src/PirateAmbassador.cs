/*
 * View for the ambassador. After base setup, it plays the vanish effect at its own position
 * whenever the logic fires OnVanish. Its preview does nothing and ends after one frame.
 */
using UnityEngine;
using System.Collections;


public class PirateAmbassador : MonsterView<LogicPirateAmbassadorPiece> {

	[SerializeField]
	FX _vanishFX;

	protected override void InitPieceLogic()
	{
		base.InitPieceLogic();

		LogicEnemy.OnVanish.Register(PlayVanish);
	}

	protected override IEnumerator PieceDemonstration()
	{
	   yield return null;
	}

	private void PlayVanish()
	{
	    _vanishFX.PlayFx(transform.position);
	}
}
