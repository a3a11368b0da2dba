/*
 * Runs each subclass's TryStart as a coroutine from Unity's Start, so a subclass's setup can wait
 * across frames until its piece is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BasePieceViewFx : MonoBehaviour
{
    protected abstract IEnumerator TryStart();

    private void Start()
    {
        StartCoroutine(TryStart());
    }
}
