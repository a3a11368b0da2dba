/*
 * Fungus command that hands a chosen cutscene to AdditivePresent, which loads the cutscene stage,
 * and continues the flowchart at once; with no cutscene set, it only continues.
 */
using UnityEngine;

namespace Fungus
{
	[CommandInfo("GALLAVEL/Narrative", 
		"Show Cutscene", 
		"Change cutscene")]
	[AddComponentMenu("")]
	public class ShowCutscene : Command 
	{
		[Tooltip("Trigger name")]
		public FungusCutscene _cutscene;


		public override void OnEnter()
		{
			if(_cutscene!=null)
			{
				_cutscene.AdditivePresent();
			}
						
			Continue();
		}

		public override string GetSummary()
		{
			string summary = "Show ";
			summary += _cutscene != null ? _cutscene.name : "Null";

			return summary + " cutscene";
		}

		public override Color GetButtonColor()
		{
			return new Color32(255, 135, 248, 255);
		}
	}
}
