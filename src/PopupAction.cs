/*
 * Shows a popup built from a content prefab loaded from the Resources folder, and on stop forces
 * the returned dialog future to complete if it is still open.
 */
using UnityEngine;
using System;

public class PopupAction : BaseLevelAction
{
	private string         m_titleTextCode;
	private string         m_popupContent;
	private ITransformPositionProvider m_posProvider;

	private IDelayedFuture m_future;

	/// <summary>
	/// The parameters share the field names, so this. is needed to assign the fields.
	/// </summary>
	public PopupAction(string m_titleTextCode, string m_popupContent, ITransformPositionProvider posProvider)
	{
		this.m_titleTextCode = m_titleTextCode;
		this.m_popupContent = m_popupContent;
		m_posProvider = posProvider;
	}

	protected sealed override void Start()
	{
		UnityEngine.Object prefab = Resources.Load("Dialog/Content/" + m_popupContent);
		GameObject custumPopup = (GameObject)GameObject.Instantiate(prefab);
		// The future is kept so that Stop can close this popup later.
		m_future = DialogService.Message(custumPopup, m_titleTextCode, null, "OkOption", m_posProvider);
	}

	protected override void Stop()
	{
		StopImediatly();
	}

	protected override void StopImediatly()
	{
		// Completing is skipped if Start never ran or the dialog already finished.
		if (m_future != null && !m_future.IsComplete)
		{
			m_future.ForceComplete();
		}
	}

	public override string ToString()
	{
		return string.Format("[Popup:{0},{1}]", m_titleTextCode, m_popupContent);
	}
}
