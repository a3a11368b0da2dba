/*
 * Fungus command that eases a character instance's local rotation from its current Euler angles to
 * _rotation over _time seconds, then sets the exact value. _wait holds the flowchart until the
 * rotation finishes.
 */
using UnityEngine;
using System.Collections;

namespace Fungus
{
	[CommandInfo("GALLAVEL/Narrative", 
		"SetCharacterRotation", 
		"Set character rotation.")]
	[AddComponentMenu("")]
	public class SetCharacterRotation : RequestCharacter 
	{
		[Tooltip("Rotation")]
		public Vector3 _rotation;

		[Tooltip("Wait until is done")]
		public bool _wait;

		[Tooltip("Time to change")]
		public float _time = 0.2f;

		public override void OnEnter()
		{
			// Calls Request() without a transform, so a new instance keeps the prefab's own
			// placement.
			Request();

			StartCoroutine( Change() );


			if(!_wait)
				Continue();
		}

		IEnumerator Change()
		{
			float accTime = 0.0f;

			Vector3 _initialRotation = _instance.transform.localRotation.eulerAngles;
			
			while(accTime<_time)
			{
				accTime += Time.deltaTime;
				
				if(accTime>_time)
					break;
				
				float t = FloatAnimator.EasyInEasyOut(accTime/_time, 0.5f);
				
				// Euler angles are lerped per component, not along the shortest arc; for example,
				// 350 to 10 degrees passes through 180.
				_instance.transform.localRotation = Quaternion.Euler(Vector3.Lerp(_initialRotation, _rotation, t));
				
				yield return null;
			}

			_instance.transform.localRotation = Quaternion.Euler(_rotation);

			if(_wait)
				Continue();
		}

		public override string GetSummary()
		{
			string summary = "Set ";
			summary += _character != null ? _character.name : "Null";
			summary += " Rotation to "+_rotation;

			return summary;
		}

		public override Color GetButtonColor()
		{
			return new Color32(255, 200, 200, 255);
		}
	}
}
