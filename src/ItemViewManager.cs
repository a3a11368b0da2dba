/*
 * Starts every ItemFxInstance in the serialized list when this component is enabled and disables
 * each when it is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemViewManager : MonoBehaviour {

	[SerializeField] private List<ItemFxInstance> _fxs;

	public ItemViewManager() { }

	private void OnEnable() {
		for (int i = 0; i < _fxs.Count; i++) {
			_fxs[i].Start();
		}
	}

	private void OnDisable() {
		for (int i = 0; i < _fxs.Count; i++) {
			_fxs[i].Disable();
		}
	}

}
