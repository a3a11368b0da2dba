/*
 * Builds a level layout from a script string, resolving balance names against the referenced
 * BalanceInstance objects by their object names. The layout is parsed on the first Balance call
 * and cached until Reload clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomLayoutInstance : MonoBehaviour {
	
	[SerializeField]
	string _script;

	ILevelLayout layout;

	[SerializeField]
	List<BalanceInstance> _balanceReference = new List<BalanceInstance>();

	ILevelLayout Layout
	{
		get
		{
			if (layout == null)
				layout = ReadScript();
			return layout;
		}
	}

	public void Reload()
	{
		layout = null;
	}

	public ILevelLayout ReadScript()
	{
		var knows = new Dictionary<string, ISlotBalance>();
		for (int i = 0; i < _balanceReference.Count; i++)
			if (_balanceReference[i] != null)
			knows[_balanceReference[i].name] = _balanceReference[i].BuildCapsule();

		return LayoutScriptReader.Read(_script, knows);
	}
	
	public ISlotBalance Balance(PiecePosition pos)
	{
		return Layout.Balance(pos);
	}
}
