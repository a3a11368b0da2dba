/*
 * View for the gold coin piece. All behavior comes from GoldPlantPiece.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class CGoldCoinPieceView : GoldPlantPiece
{
}
