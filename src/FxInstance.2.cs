using System;
using UnityEngine;

[Serializable]
public abstract class FxInstance<T> : FxInstance where T : IPiece
{
    [SerializeField]
    private string _eventName;

    public abstract void Start(T piece, UnityEngine.Transform t);
}
