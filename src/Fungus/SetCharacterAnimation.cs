/*
 * Fungus command that fires an Animator trigger on the shared instance of a character prefab,
 * creating the instance if needed, then continues the flowchart.
 */
using UnityEngine;

namespace Fungus
{
	[CommandInfo("GALLAVEL/Narrative", 
		"SetCharacterAnimation", 
		"Set character animation Trigger.")]
	[AddComponentMenu("")]
	public class SetCharacterAnimation : RequestCharacter 
	{
		[Tooltip("Trigger name")]
		public string _triger;

		public override void OnEnter()
		{
			Request();

			Debug.Log("SetCharacterAnimation "+(_character != null ? _character.name : "Null") + " " + _triger + " " + (_instance!=null) +" "+(_instance!=null && _instance.GetComponentInChildren<Animator>()!=null));

			if(_instance!=null && _instance.GetComponentInChildren<Animator>()==null)
				Debug.LogError("^^^^");

			// Uses the first Animator among the instance's children; with no instance or no
			// Animator, the command only logs and moves on.
			if(_instance!=null)
			{
				Animator a = _instance.GetComponentInChildren<Animator>();
				if(a!=null)
				{
					a.SetTrigger(_triger);
				}
			}
						
			Continue();
		}

		public override string GetSummary()
		{
			string summary = "Fire ";
			summary += _character != null ? _character.name : "Null";

			return summary + " trigger \""+_triger+"\"";
		}

		public override Color GetButtonColor()
		{
			return new Color32(255, 135, 248, 255);
		}
	}
}
