/*
 * Keeps at most one tip object per manager. A repeated request revives the existing tip. A new tip
 * is created from a prefab only when the given condition is false, and it is parented and scaled.
 */
using UnityEngine;
using System;

[Serializable]
public class TipManager
{
	protected GameObject m_tipGO;

	public bool IsShowing
	{
		// Unity's null check becomes true again once the tip object is destroyed, so this also
		// turns false after the tip dies.
		get { return m_tipGO != null; }
	}

	protected IWorldProgression Progression
	{
		get { return PartyManager.Party.Progression; }
	}

	/// <summary>
	/// This kills the tip on the object passed in. It does not clear m_tipGO, so IsShowing changes
	/// only when that object is destroyed.
	/// </summary>
	protected void TryClose(GameObject go)
	{
		if (go != null)
		{
			go.GetComponent<TipController>().Kill();
		}
	}

	protected void TryTip(Transform parent, GameObject reference, bool condition, bool clearPos)
	{
		TryTip(parent, reference, condition, clearPos, Vector3.one);
	}

	protected void TryTip(Transform parent, GameObject reference, bool condition, bool clearPos, Vector3 scale)
	{
		// Note that the condition is negated: a tip is created only while the condition is false
		// and a prefab is given.
		if (m_tipGO != null)
		{
			m_tipGO.GetComponent<TipController>().Revive();
		}
		else if (!condition && reference != null)
		{
			m_tipGO = GameObject.Instantiate(reference) as GameObject;
			// The scale is set before parenting. Assigning transform.parent keeps world scale, so
			// the scale ends up as world size, not local size.
			m_tipGO.transform.localScale = scale;
			m_tipGO.transform.parent = parent;
			if(clearPos)
			{
				m_tipGO.transform.localPosition = Vector3.zero;
			}
		}
	}

	protected void TryTip(Transform parent, Vector3 pos, GameObject reference, bool condition)
	{
		TryTip(parent, pos, reference, condition, Vector3.one);
	}

	protected void TryTip(Transform parent, Vector3 pos, GameObject reference, bool condition, Vector3 scale)
	{
		if (m_tipGO != null)
		{
			m_tipGO.GetComponent<TipController>().Revive();
		}
		else if (!condition && reference != null)
		{
			m_tipGO = GameObject.Instantiate(reference) as GameObject;
			m_tipGO.transform.localScale = scale;
			m_tipGO.transform.parent = parent;
			// In this overload the position is applied in world space after parenting.
			m_tipGO.transform.position = pos;
		}
	}
}
