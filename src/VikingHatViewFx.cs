using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Polls each frame until the CVikingPieceView's SpecificLogicPiece is set. It then starts each
/// non-null hat effect in _fxs with this transform and ends the coroutine.
/// </summary>
public class VikingHatViewFx : BasePieceViewFx
{
    [SerializeField]
    private List<VikingHatFxInstance> _fxs;

    protected override IEnumerator TryStart()
    {
        while (true)
        {
            var pieceView = GetComponent<CVikingPieceView>();
            var piece = pieceView.SpecificLogicPiece;
            if (piece == null)
            {
                yield return null;
                continue;
            }

            // Runs once per view, skipping null list entries.
            for (int i = 0; i < _fxs.Count; i++)
            {
                if (_fxs[i] != null)
                {
                    _fxs[i].Start(piece, transform);
                }
            }
            yield break;
        }
    }
}
