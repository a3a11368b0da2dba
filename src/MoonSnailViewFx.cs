/*
 * Polls each frame until a MoonSnail view with a set LogicEnemy exists. It then starts each
 * non-null moon-snail effect in _fxs with this transform and ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoonSnailViewFx : BasePieceViewFx
{
    [SerializeField]
    private List<MoonSnailFxInstance> _fxs;

    protected override IEnumerator TryStart()
    {
        while (true)
        {
            var pieceView = GetComponent<MoonSnail>();
            if (pieceView == null)
            {
                yield return null;
                continue;
            }

            var piece = pieceView.LogicEnemy;
            if (piece == null)
            {
                yield return null;
                continue;
            }
            
            // Reached once per view. Null entries are skipped.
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
