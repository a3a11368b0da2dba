/*
 * After m_delay, checks every frame until each tip in m_precedentTips is recorded in the party's
 * progression. It then shows the PrefabTip keyed by this GameObject's name at this transform. A
 * click on m_button afterwards marks that tip as learned, and disabling the component closes the
 * tip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PressThisButtonTip : MonoBehaviour
{
	[SerializeField]
	private float m_delay = 0f;
	
	[SerializeField]
	private List<string> m_precedentTips;
	[SerializeField]
	private Button2d m_button;
	
	[SerializeField]
	private PrefabTip m_tip;
	
	private void Start()
	{
		StartCoroutine(TryTip());
	}
	
	private IEnumerator TryTip()
	{
		yield return new WaitForSeconds(m_delay);
		// Polls once per frame. An empty prerequisite list lets the tip open right after the
		// delay.
		while(!CanOpen())
		{
			yield return null;
		}
		m_tip.SetTransform(transform);
		m_tip.TryShow(name, m_button != null ? m_button.transform.localScale : transform.localScale);
		if(m_button != null)
		{
			// The handler is added only once the tip has shown, so clicks made earlier record
			// nothing.
			m_button.OnClick += delegate { m_tip.NotifyLearn(name); };
		}
	}
	
	private bool CanOpen()
	{
		for(int i = 0; i < m_precedentTips.Count; ++i)
		{
			if( !Progression.Tips.Tip( m_precedentTips[i] ) )
			{
				return false;
			}
		}
		return true;
	}

	protected IWorldProgression Progression {
		get {
			return PartyManager.Party.Progression;
		}
	}

	private void OnDisable()
	{
		m_tip.TryClose();
	}
}
