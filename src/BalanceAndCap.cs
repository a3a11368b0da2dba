/*
 * Asset holding the layout balance patterns and piece caps for a level. The getters return the
 * serialized lists themselves, so a caller that edits them changes the asset's data.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using Random = UnityEngine.Random;

public class BalanceAndCap : ScriptableObject
{
    [SerializeField]
    List<BalanceLayoutPattern> _balances = new List<BalanceLayoutPattern>();

    [SerializeField]
    List<PieceCapData> _caps = new List<PieceCapData>();

    public List<BalanceLayoutPattern> Balances { get { return _balances; } }

    public List<PieceCapData> Caps { get { return _caps; } }
}
