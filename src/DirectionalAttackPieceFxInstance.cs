/*
 * Binds one attack direction, chosen in the inspector, to an effect. When started on a directional
 * attacking piece, it registers this effect's trigger, built from the given transform, on the
 * matching attack event.
 */
using UnityEngine;
using System;

[Serializable]
public class DirectionalAttackPieceFxInstance : FxInstance<IDirectionalAttackPiece>
{
	[SerializeField] EPieceEvent _event;

	#region implemented abstract members of FxInstance

	public override void Start (IDirectionalAttackPiece monster, Transform t)
	{
		// Trigger reads the transform's position now and keeps it as the fallback used if the
		// transform cannot be read when the event fires.
		switch (_event) {
		case EPieceEvent.OnEastAttack:
			monster.OnEastAttack.Register(Trigger(t));
			break;
		case EPieceEvent.OnSouthAttack:
			monster.OnSouthAttack.Register(Trigger(t));
			break;
		case EPieceEvent.OnNorthAttack:
			monster.OnNorthAttack.Register(Trigger(t));
			break;
		case EPieceEvent.OnWestAttack:
			monster.OnWestAttack.Register(Trigger(t));
			break;
		}
	}

	#endregion

	#region NOT SERIALIZABLE

	private enum EPieceEvent {
		OnEastAttack,
		OnSouthAttack,
		OnNorthAttack,
		OnWestAttack
	}

	public override string ToString () {
		return string.Format ("[PieceFxInstance:{0} from {1}]", _event, base.ToString ());
	}

	#endregion
}
