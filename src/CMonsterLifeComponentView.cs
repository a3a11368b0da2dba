/*
 * Draws an enemy's life as a column of pips, one per point of MaxLife, or as a single number once
 * life reaches 6. Init builds both displays under inactive pivots and subscribes UpdateLifeCounter
 * to the board's tick event, and OnDestroy unsubscribes it. On each tick the redraw runs only when
 * current life has changed, and it then activates exactly one of the two pivots.
 */
using System.Collections.Generic;
using UnityEngine;

public class CMonsterLifeComponentView : MonoBehaviour
{
	private string K_LIFE_COUNTER_PATH = "InGamePrefabs/EnemyLifeCounter";
	private string K_LIFE_COUNTER_PLUS_PATH = "InGamePrefabs/EnemyLifeCounterPlus";
	
	private ILifeComponent m_lifeLogic;
	private List<Animator> m_lifeCounters = new List<Animator>();
	
	private GameObject _lifeCounterPivot;
	private GameObject _lifeCounterPivotPlus;
	private tk2dTextMesh _lifeValue;
	
	/// <summary>
	/// Starts at -1 so the first tick always redraws and reveals a pivot.
	/// </summary>
	private int _lastSetted = -1;
		
	public void Init(ILifeComponent logicLife)
	{
		m_lifeLogic = logicLife;
		InitLifeCounter();
		InitLifeCounterPlus();
		
		CBoard.EventBroadcaster.TickEvent.Register(UpdateLifeCounter);
	}
	
	void OnDestroy()
	{
		CBoard.EventBroadcaster.TickEvent.Unregister(UpdateLifeCounter);
	}
	
	void InitLifeCounter()
	{
		_lifeCounterPivot = new GameObject("lifePivot");
		
		GameObject prefab = (GameObject)Resources.Load(K_LIFE_COUNTER_PATH);
		
		_lifeCounterPivot.SetActive(false);
		_lifeCounterPivot.transform.parent = transform;
		_lifeCounterPivot.transform.localPosition = new Vector3(0.41f,-0.5f,-0.1f);
		
		// Pips stack upwards 0.04 units apart at half scale; their count is fixed here, so later
		// updates rely on MaxLife not having grown.
		for(int i = 0; i < m_lifeLogic.MaxLife; i++)
		{
			GameObject lifeCounter = Utils.InstantiateFromResources<GameObject>(K_LIFE_COUNTER_PATH, _lifeCounterPivot.transform.position, Quaternion.identity);
			
			lifeCounter.transform.parent = _lifeCounterPivot.transform;
			lifeCounter.transform.localScale = Vector3.one*0.5f;
			lifeCounter.transform.localPosition = new Vector3(0,i*0.04f,0);
			
			m_lifeCounters.Add(lifeCounter.GetComponent<Animator>());
		}
	}
	
	void InitLifeCounterPlus()
	{
		_lifeCounterPivotPlus = new GameObject("lifePivotPlus");
		
		GameObject prefab = (GameObject)Resources.Load(K_LIFE_COUNTER_PLUS_PATH);
		
		_lifeCounterPivotPlus.SetActive(false);
		_lifeCounterPivotPlus.transform.parent = transform;
		_lifeCounterPivotPlus.transform.localPosition = new Vector3(0.35f,-0.45f,-0.1f);
		
		GameObject lifeCounter = Utils.InstantiateFromResources<GameObject>(K_LIFE_COUNTER_PLUS_PATH, _lifeCounterPivotPlus.transform.position, Quaternion.identity);
		
		lifeCounter.transform.parent = _lifeCounterPivotPlus.transform;
		lifeCounter.transform.localScale = Vector3.one*0.5f;
		
		_lifeValue = lifeCounter.GetComponentInChildren<tk2dTextMesh>();
	}
	
	void UpdateLifeCounter()
	{
		// With no pips (MaxLife of zero or less) the display is never updated and both pivots stay
		// hidden.
		if(_lastSetted == m_lifeLogic.CurrentLife || m_lifeCounters.Count <= 0)
		{
			return;
		}
		
		_lastSetted = m_lifeLogic.CurrentLife;
		
		bool plus = _lastSetted >= 6;
		
		_lifeCounterPivot.SetActive(!plus);
		_lifeCounterPivotPlus.SetActive(plus);
			
		if(!plus)
		{
			for(int i = 0; i < m_lifeLogic.MaxLife; i++)
			{
				// For current life 3 and MaxLife 5, pips 0 to 2 get HasLife true and pips 3 and 4
				// get false.
				m_lifeCounters[i].SetBool("HasLife", m_lifeLogic.CurrentLife > i);
			}
		}
		else
		{
			_lifeValue.text = m_lifeLogic.CurrentLife.ToString();
			_lifeValue.Commit();
		}
	}
}
