/*
 * Shows a piece's current life above it and, while a detail request is held, its maximum too. Init
 * stores the life source, builds the counter from a resources prefab and adds the view to a static
 * list. The static RequestDetail and UnrequestDetail calls fan out to every listed view's
 * semaphore, whose request and ignore events set the counter animator's ShowDetails flag. Update
 * redraws the text only when life or the detail flag changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CLifeComponentView : MonoBehaviour
{
	private string K_LIFE_COUNTER_PATH = "InGamePrefabs/LifeCounter";
	
	private ILifeComponent m_lifeLogic;
	private tk2dTextMesh m_lifeLabel;
	/// <summary>
	/// Starts at -1 so the first UpdateLifeCounter always writes the label.
	/// </summary>
	private int m_lastLifeSetted = -1;
	private bool _lastDetails;
	
	private ReverseSemaphore _details = new ReverseSemaphore();
	
	#region Singleton-like management
	
	/// <summary>
	/// Holds every initialised view; broadcasts prune destroyed entries, walking backwards so
	/// RemoveAt does not skip items.
	/// </summary>
	static List<CLifeComponentView> _currents = new List<CLifeComponentView>();
	
	#endregion
	
	/// <summary>
	/// Must run before the first Update, which reads the life source and the label without null
	/// checks.
	/// </summary>
	public void Init(ILifeComponent logicLife)
	{
		m_lifeLogic = logicLife;
		InitLifeCounter();
		
		_currents.Add(this);
	}
	
	public static void RequestDetail(object obj)
	{
		for(int i = _currents.Count - 1; i >= 0; i--)
		{
			if(_currents[i] == null)
			{
				_currents.RemoveAt(i);
				continue;
			}
			
			_currents[i]._details.RequestButDoNotIncrease(obj);
		}
	}
	
	public static void UnrequestDetail(object obj)
	{
		for(int i = _currents.Count - 1; i >= 0; i--)
		{
			if(_currents[i] == null)
			{
				_currents.RemoveAt(i);
				continue;
			}
			
			_currents[i]._details.RemoveRequest(obj);
		}
	}
	
	void OnDestroy()
	{
		if(this != null)
		{
			_currents.Remove(this);
		}
		else
		{
			for(int i = _currents.Count - 1; i >= 0; i--)
			{
				if(_currents[i] == null)
				{
					_currents.RemoveAt(i);
				}
			}
		}
	}
	
	void Update()
	{
		UpdateLifeCounter();
	}
	
	void InitLifeCounter()
	{
		GameObject pivot = new GameObject("lifePivot");
		pivot.transform.parent = transform;
		pivot.transform.localPosition = new Vector3(-0.65f,0.75f,-0.1f);
		
		GameObject lifeCounter = Utils.InstantiateFromResources<GameObject>(K_LIFE_COUNTER_PATH, pivot.transform.position, Quaternion.identity);
		lifeCounter.transform.parent = pivot.transform;
		
		m_lifeLabel = lifeCounter.GetComponentInChildren<tk2dTextMesh>();
		Animator animator = lifeCounter.GetComponentInChildren<Animator>();
		_details.OnRequest.Register(()=>{
			if(animator != null)
			{
				animator.SetBool("ShowDetails", true);
			}
		});
		_details.OnIgnore.Register(()=>{
			if(animator != null)
			{
				animator.SetBool("ShowDetails", false);
			}
		});
		
		UpdateLifeCounter();
	}
	
	void UpdateLifeCounter()
	{
		int newValue = m_lifeLogic.CurrentLife;
		bool details = _details.Requested;
		
		if(m_lastLifeSetted != newValue || _lastDetails != details)
		{
			m_lastLifeSetted = newValue;
			_lastDetails = details;
			
			// With details, life 3 of max 5 reads "3/5"; without details it reads just "3".
			m_lifeLabel.text = newValue + (details ? "/" + m_lifeLogic.MaxLife : string.Empty);
			m_lifeLabel.Commit();
		}
	}
}
