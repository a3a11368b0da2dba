/*
 * Shows the current world's localized name. SetWorld fires the Pop trigger and updates the text
 * only when the world changes. It also sets IsActive to whether a world was given, so passing null
 * sets IsActive false without touching the text.
 */
using UnityEngine;

public class WorldTitle : MonoBehaviour {

	[SerializeField]
	tk2dTextMesh _text;
	/// <summary>
	/// Falls back to the first tk2dTextMesh in the children when none is assigned.
	/// </summary>
	public tk2dTextMesh Text {
		get {
			if (_text == null) {
				_text = GetComponentInChildren<tk2dTextMesh>( );
			}
			return _text;
		}
	}

	[SerializeField]
	Animator _animator;
	public Animator Animator {
		get {
			if (_animator == null) {
				_animator = GetComponentInChildren<Animator>( );
			}
			return _animator;
		}
	}

	WorldInstance _lastWorld;

	void Update () {
	    
	}
	public void SetWorld(WorldInstance world) {
		Animator animator = Animator;
		// After a null, calling SetWorld with the same world as before pops and rewrites the title
		// again.
		bool active = world != null;
		if (active) {
			if (world != _lastWorld) {
				if (animator != null) {
					animator.SetTrigger( "Pop" );
				}
                Text.SetLocalizedText(world.CodeName);
			}
		} 
		if (animator != null) {
			animator.SetBool( "IsActive", active );
		}

		_lastWorld = world;
	}



}
