/*
 * Base view for gold pieces. It does nothing on init, and its demonstration ends after one frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class GoldPlantPiece : PieceView<CLogicGoldPiece>
{		
	private CLogicGoldPiece LogicGold { get { return (CLogicGoldPiece)LogicPiece; } }

	protected override void InitPieceLogic()
	{
	}
	
	protected override IEnumerator PieceDemonstration() 
	{
		yield return null;
	}
}
