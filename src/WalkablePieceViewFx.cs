using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Waits frame by frame until a PieceView exists and its LogicPiece is set and implements
/// IWalkablePiece. It then starts each non-null walk effect in _fxs with this transform and ends.
/// </summary>
public class WalkablePieceViewFx : BasePieceViewFx
{
    [SerializeField]
    private List<WalkablePieceFxInstance> _fxs;

    protected override IEnumerator TryStart()
    {
        while (true)
        {
            var pieceView = GetComponent<PieceView>();
            if (pieceView == null)
            {
                yield return null;
                continue;
            }

            var piece = pieceView.LogicPiece;
            if (piece == null)
            {
                yield return null;
                continue;
            }

            // The coroutine ends only after a walkable piece is found, so a piece that never
            // implements IWalkablePiece keeps this polling every frame for as long as the object
            // lives.
            if (!(piece is IWalkablePiece))
            {
                yield return null;
                continue;
            }
            var walkPiece = (IWalkablePiece)piece;

            // Runs once, skipping null list entries.
            for (int i = 0; i < _fxs.Count; i++)
            {
                if (_fxs[i] != null)
                {
                    _fxs[i].Start(walkPiece, transform);
                }
            }
            yield break;
        }
    }
}
