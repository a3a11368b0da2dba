/*
 * Hooks a configured effect to an enemy's attack event; attack is the only event this enum offers.
 */
using UnityEngine;
using System;

[Serializable]
public class MonsterFxInstance : FxInstance<CLogicEnemy>
{
	[SerializeField] EPieceEvent _event;

	#region implemented abstract members of FxInstance

	public override void Start (CLogicEnemy monster, Transform t)
	{
		switch (_event) {
		case EPieceEvent.OnAttack:
			monster.OnAttack.Register(Trigger(t));
			break;
		}
	}

	#endregion

	#region NOT SERIALIZABLE

	private enum EPieceEvent {
		OnAttack,

	}

	public override string ToString () {
		return string.Format ("[PieceFxInstance:{0} from {1}]", _event, base.ToString ());
	}

	#endregion
}
