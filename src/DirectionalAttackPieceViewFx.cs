/*
 * Waits, one frame at a time, until this object's piece view holds a logic piece that supports
 * directional attacks, then starts every configured effect on it once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DirectionalAttackPieceViewFx : BasePieceViewFx
{

	[SerializeField] List<DirectionalAttackPieceFxInstance> _fxs;
	#region implemented abstract members of BasePieceViewFx

	protected override IEnumerator TryStart () {
		while (true) {
			var pieceView = GetComponent<PieceView>();
			IDirectionalAttackPiece piece = pieceView.LogicPiece as IDirectionalAttackPiece;
			if (piece == null) {
				yield return null;
			} else {
				for (var i = 0; i < _fxs.Count; i++) {
					// Empty list slots are skipped rather than started.
					if (_fxs[i] != null) {
						_fxs[i].Start(piece, transform);
					}
				}
				break;
			}
		}
	}

	#endregion
}
