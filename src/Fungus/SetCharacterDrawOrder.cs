/*
 * Fungus command that shifts the sorting order of every renderer under a character's instance, so
 * the lowest becomes the chosen draw order and relative layering is kept.
 */
using UnityEngine;

namespace Fungus
{
	[AddComponentMenu("")]
	[CommandInfo("GALLAVEL/Narrative", 
		"SetCharacterDrawOrder", 
		"Set character draw order.")]
	public class SetCharacterDrawOrder : RequestCharacter 
	{
		[Tooltip("Draw order")]
		public int _drawOrder;

		public override void OnEnter()
		{
			Request();

			// With no prefab or no instance, nothing changes and the flowchart goes on.
			if (_instance == null)
			{
				Continue();
				return;
			}

			Renderer[] _renderers = _instance.GetComponentsInChildren<Renderer>(true);

			int min = int.MaxValue;
			int max = int.MinValue;
			for (int i = 0; i < _renderers.Length; i++) 
			{
				int sorting = _renderers[i].sortingOrder;

				min = Mathf.Min(min, sorting);
				max = Mathf.Max(max, sorting);
			}

			// For example, orders 3, 5 and 8 with _drawOrder 10 become 10, 12 and 15.
			for (int i = 0; i < _renderers.Length; i++) 
			{
				int sorting = _renderers[i].sortingOrder;
				_renderers[i].sortingOrder = sorting -min + _drawOrder;
			}

			Continue();
		}

		public override string GetSummary()
		{
			string summary = "Set ";
			summary += _character != null ? _character.name : "Null";
			summary += " Draw order to "+_drawOrder;

			return summary;
		}

		public override Color GetButtonColor()
		{
			return new Color32(240, 200, 100, 255);
		}
	}
}
