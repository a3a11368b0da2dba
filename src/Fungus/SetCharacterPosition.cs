/*
 * Fungus command that spawns or fetches a character's instance and eases it toward a target
 * transform over _time seconds, then snaps it there. With _wait set, the flowchart continues only
 * after the move ends.
 */
using UnityEngine;
using System.Collections;

namespace Fungus
{
	[CommandInfo("GALLAVEL/Narrative", 
		"SetCharacterPosition", 
		"Set character position.")]
	[AddComponentMenu("")]
	public class SetCharacterPosition : RequestCharacter 
	{
		[Tooltip("Position transform")]
		public Transform _position;

		[Tooltip("Time to change")]
		public float _time;

		[Tooltip("Wait until is done")]
		public bool _wait;

		public override void OnEnter()
		{
			Request(_position);

			StartCoroutine( Change() );

			if(!_wait)
				Continue();
		}



		IEnumerator Change()
		{
			float accTime = 0.0f;

			Vector3 _initialPosition = _instance.transform.position;

			// Without a target, the loop is skipped and the instance stays where it is.
			if(_position==null)
			{
				accTime = _time;
			}

			while(accTime<_time)
			{
				accTime += Time.deltaTime;

				// The last partial step is skipped rather than overshooting; the snap after the
				// loop sets the exact end position.
				if(accTime>_time)
					break;

				// For example, _time 2 and accTime 1 give a raw progress of 0.5 before easing.
				float t = FloatAnimator.EasyInEasyOut(accTime/_time, 0.5f);

				_instance.transform.position = Vector3.Lerp(_initialPosition, _position.position, t);

				yield return null;
			}

			Debug.Log("Final state SetCharacterPosition " + _character.name + " " + (_position != null ? _position.position.ToString() : "Null"));

			if(_position!=null )
			{
				_instance.transform.position = _position.position;
			}

			if(_wait)
				Continue();
		}

		public override string GetSummary()
		{
			string summary = "Set ";
			summary += _character != null ? _character.name : "Null";
			summary += " Position to ";
			summary += _position != null ? _position.position.ToString()+"("+_position.name+")" : "Null";

			return summary;
		}

		public override Color GetButtonColor()
		{
			return new Color32(255, 200, 200, 255);
		}
	}
}
