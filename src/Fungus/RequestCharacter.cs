/*
 * Fungus command that makes sure a character prefab has a live instance in the scene, then
 * continues the flowchart. A static dictionary keyed by prefab is shared by every RequestCharacter
 * and subclass, so commands naming the same prefab reuse one instance. Once that instance is
 * destroyed, the next request creates a new one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Fungus
{
	[CommandInfo("GALLAVEL/Narrative", 
		"RequestCharacter", 
		"Request character.")]
	[AddComponentMenu("")]
	public class RequestCharacter : Command 
	{
		[Tooltip("Character Prefab")]
		public GameObject _character;

		protected GameObject _instance;

		// Makes sure that each request gives back the same object
		private static Dictionary<GameObject, GameObject> _instances = new Dictionary<GameObject, GameObject>();

		public override void OnEnter()
		{
			Request();
			Continue();
		}

		protected void Request()
		{
			if(_instance==null)
			{
				if(_character!=null)
				{
					if(!_instances.TryGetValue(_character, out _instance) || _instance==null)
					{
						_instance = (GameObject)Object.Instantiate(_character);

						_instances[_character] = _instance;
					}
				}
			}
		}

		/// <summary>
		/// Same lookup as Request(), but a new instance is placed at t's position and rotation; an
		/// existing instance stays where it is.
		/// </summary>
		protected void Request(Transform t)
		{
			if(t==null)
			{
				Request();
				return;
			}

			if(_instance==null)
			{
				if(_character!=null)
				{
					if(!_instances.TryGetValue(_character, out _instance) || _instance==null)
					{
						_instance = (GameObject)Object.Instantiate(_character, t.position, t.rotation);

						_instances[_character] = _instance;
					}
				}
			}
		}

		public override string GetSummary()
		{
			string summary = "Request ";
			summary += _character != null ? _character.name : "Null";

			return summary;
		}

		public override Color GetButtonColor()
		{
			return new Color32(240, 200, 100, 255);
		}
	}
}
