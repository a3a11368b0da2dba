/*
 * Drives the party screen, where each viking in the party pool gets a MagnetInfo object. That
 * object glides to one of five ship slots when the viking is in the party, or to a paged row in
 * the collection when it is not. Update refreshes the derived state each frame (slot locks, page
 * buttons, the list of unused vikings), then creates, moves or destroys the magnets. Taps and
 * drags come from the GestureInterpreter: taps open a viking's upgrade dialog, show a closed-slot
 * hint or go back, and a finished drag adds, moves or removes a viking. Hit areas are rects in
 * screen units relative to screen height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VikingList : MonoBehaviour
{    
 	/// <summary>
 	/// Spacing between collection entries; for entries on the current page it is multiplied by the
 	/// anchor's world x scale.
 	/// </summary>
 	[SerializeField] private float m_distance = 295;
	[SerializeField] private int m_pageSize = 3;
	[SerializeField] private float m_magnetAcceleration = 5;
	[SerializeField] private float m_magnetDistanceAcceleration = 15;
    
	[SerializeField] private Animator m_ship;
	[SerializeField] private Animator m_collection;
	[SerializeField] private Animator m_leftButton;
    [SerializeField] private Collider m_leftButtonCollider;
	[SerializeField] private Animator m_rightButton;
    [SerializeField] private Collider m_rightButtonCollider;
    /// <summary>
    /// Ship, collection and ignore rects are in height-relative screen units (see
    /// ScreenToScreenRelativeToHeight); the ship rect splits into five equal slot columns.
    /// </summary>
    [SerializeField] private Rect m_shipRect;
    [SerializeField] private Rect m_collectionRect;
    [SerializeField] private List<Rect> m_backIgnoreRects;
	[SerializeField] private GameObject m_collectionAnchor;
	[SerializeField] private GenderOverlapToleranceRandomClipFX _onVikingRelease;

	GameObject m_vikingsAnchor;
	[SerializeField] private List<GameObject> m_partySlots;
	/// <summary>
	/// One lock object per ship slot; null while that slot has none.
	/// </summary>
	GameObject[] m_locks = new GameObject[5];
	/// <summary>
	/// Index in m_notUsedVikings of the first entry shown on the current page.
	/// </summary>
	int m_first;
    [SerializeField] private PartyScreenController m_screenController;

	/// <summary>
	/// One magnet per pool viking; entries that leave the pool are destroyed at the end of Update.
	/// </summary>
	private Dictionary<IVikingData, MagnetInfo> m_dict = new Dictionary<IVikingData, MagnetInfo>();

	/// <summary>
	/// Pool vikings not in the party, in pool order; reused and overwritten each frame by
	/// UpdateNotUsedViking.
	/// </summary>
	private List<IVikingData> m_notUsedVikings = new List<IVikingData>();

	/// <summary>
	/// Number of pool vikings outside the party, the count the page range is clamped to.
	/// </summary>
	private int Length 
	{
		get {
            return PartyManager.Party.Pool.Count - PartyManager.Party.PartySize;
		}
	}

	private GameObject BlockedSlot 
	{
		get {
			return Resources.Load<GameObject>("BlockedSlot");
		}
	}
    
    private List<IVikingData> SortedPool {
		get {
			return PartyManager.Party.Pool;
		}
	}

	int First {
		set {
			int prev = m_first;
            // Clamps so a full page stays in range: with Length 10 and page size 3, NextPage from
            // 6 asks for 9 and gets 7.
            m_first = Mathf.Clamp(value, 0, Length - m_pageSize);
			UpdateButtons();
		}
		get {
			return m_first;
		}
	}

	void Start()
	{
		Guaranteed<GestureInterpreter>.Instance.TapEvents.Subscribe(OnTap);
		Guaranteed<GestureInterpreter>.Instance.DragEvents.Subscribe (OnDrag);

		// Root for every magnet object, so destroying it in OnDestroy removes them all.
		m_vikingsAnchor = new GameObject("Vikings");
		m_vikingsAnchor.transform.position = Vector3.zero;
		m_vikingsAnchor.transform.localScale = Vector3.one;

		// Locks for closed slots are created here and kept in step afterwards by UpdateLocks.
		for (int i = 0; i < 5; i++)
		{
            if (!PartyManager.Party.IsOpenSlot(i))
			{
				var lockInst = (GameObject)Instantiate(BlockedSlot, m_partySlots[i].transform.position, Quaternion.identity);
				lockInst.transform.parent = m_partySlots[i].transform;
				m_locks[i] = lockInst;
			}
		}
	}

	void OnDestroy()
	{
        // Unsubscribes only if an instance still exists at teardown.
        GestureInterpreter gestureInterpreter = Singleton<GestureInterpreter>.Instance;
        if (gestureInterpreter != null)
        {
            gestureInterpreter.TapEvents.Unsubscribe(OnTap);
            gestureInterpreter.DragEvents.Unsubscribe (OnDrag);
        }
		
        Destroy(m_vikingsAnchor);
	}

	/// <summary>
	/// A closed slot gets a lock if it has none, re-parented under the slot each frame. Locks of
	/// slots that have opened are deactivated but kept in m_locks. Prices show only while the
	/// collection is visible.
	/// </summary>
	void UpdateLocks()
	{
		IVikingParty party = PartyManager.Party;
		for (int i = 0; i < 5; i++)
		{
			if (!party.IsOpenSlot(i))
			{
				if (m_locks [i] == null)
				{
					var lockInst = (GameObject)Instantiate(BlockedSlot, m_partySlots[i].transform.position, Quaternion.identity);
					m_locks[i] = lockInst;
				}

				m_locks [i].transform.parent = m_partySlots [i].transform;
				var animator = m_locks [i].GetComponent<LockAnimatorGuide>();
				animator.SetShowPrice( m_collectionAnchor.activeInHierarchy );
			}
			else if (m_locks [i] != null)
			{
				var animator = m_locks [i].GetComponent<LockAnimatorGuide>();
				animator.SetShowPrice(m_collectionAnchor.activeInHierarchy);
				animator.Deactivate ();
			}
		}
	}

	/// <summary>
	/// Party members target their slot position and others their place in the collection. A viking
	/// missing from m_notUsedVikings has index -1, which ListPositionFunction parks on the left.
	/// </summary>
	private Vector3 GetRealPosition(IVikingData data)
	{
		var party = PartyManager.Party;

		if (party.IsInUse (data))
		{
			for (int i = 0; i < 5; i++)
			{
				if (data.Equals (party.GetVikingData (i)))
				{
					return m_partySlots [i].transform.position;
				}
			}
		}

		return ListPositionFunction (m_notUsedVikings.IndexOf (data));
	}

	private Vector3 GetRealScale (IVikingData data)
	{
		var party = PartyManager.Party;

		if (party.IsInUse (data))
		{
			for (int i = 0; i < 5; i++)
			{
				if (data.Equals (party.GetVikingData (i)))
				{
					return m_partySlots [i].transform.lossyScale;
				}
			}
		}

		// ListScale is always 1, so collection entries take the anchor's world scale.
		return ListScale (m_notUsedVikings.IndexOf (data)) * m_collectionAnchor.transform.lossyScale;
	}

	/// <summary>
	/// Converts a pixel delta to world units at 2/Screen.height per pixel, the scale ScreenToWorld
	/// gives for an orthographic size of 1.
	/// </summary>
	private Vector3 V2ToV3transformed(Vector2 v)
	{
		return new Vector3(v.x * 2/Screen.height , v.y * 2/Screen.height , 0);
	}


	private Vector3 V2ToV3(Vector2 v)
	{
		return new Vector3(v.x , v.y , 0);
	}
    
    private IVikingData GetData(GameObject go)
    {
        var dataComponent = go.GetComponentInChildren<VikingDataShower>();
        if(dataComponent != null)
        {
            return dataComponent.Viking;
        }

        return null;
    }
    
	/// <summary>
	/// Returns true only when an upgrade dialog was opened; a tap while a dialog is showing is
	/// ignored.
	/// </summary>
	private bool OnTap(TapGesture tap)
	{
		if (DialogService.HasDialog) return false;
		
		Vector2 posResto = ScreenToScreenRelativeToHeight( tap.Position );
		DrawVec(ScreenToWorld(tap.Position), 0.5f);
		if (m_shipRect.Contains (posResto))
		{
			// Slot column: tap x 0.55 in a rect at x 0.1 of width 1.0 gives 0.45 / 0.2 = 2.25,
			// slot 2.
			int idx = (int)((posResto.x - m_shipRect.x) / (m_shipRect.width / 5f));
			var party = PartyManager.Party;
            if(party.IsOpenSlot(idx))
            {
                return TryOpenUpgrade(tap.Position);
            }
            else
            {
                DescriptionPopUps.OpenClosedSlotHelp();
            }
		}
        else if( m_collectionRect.Contains(posResto) )
        {
            return TryOpenUpgrade(tap.Position);
        }
        else if (m_screenController.OnEditMode)
		{
            // In edit mode, a tap outside the ship, the collection and every ignore rect goes
            // back.
            for( int i = 0; i < m_backIgnoreRects.Count; i++ )
            {
                if (m_backIgnoreRects[i].Contains(posResto))
                    return false;
            }
            m_screenController.Back();
		}
            
		return false;
	}
    
    private bool TryOpenUpgrade(Vector2 posScreenSpace)
    {
        GameObject selected = null;
        IVikingData data = null;
        RaycastHit hit;
        // Only a hit on one of this list's magnet objects counts, and that object must carry a
        // VikingDataShower with a viking.
        if (UICamera.Raycast(posScreenSpace, out hit) && IsViking(hit.transform.gameObject))
        {
            Debug.Log("Hit " + hit.transform.name );
            if(IsViking(hit.transform.gameObject))
            {
                selected = hit.transform.gameObject;
                data = GetData(selected);
                if (data == null)
                    return false;

                GameObject popup = Resources.Load<GameObject>("Dialog/UpgradeScreen");
                var event1 = DialogService.Message<UpgradeVikingDialog>(popup, delegate(UpgradeVikingDialog dialog)
                    {
                        dialog.SetViking(data);
                    });

                return true;
            }
        }
        
        return false;
    }
    
    private bool IsViking(GameObject go)
    {
        // Linear scan over all magnets.
        return m_dict.Values.Any( m => m.GO.Equals( go ) );
    }
    
	/// <summary>
	/// Vikings being dragged. Their magnets stop moving, and Update does not snap them until the
	/// drag ends.
	/// </summary>
	private List<IVikingData> m_ignoreds = new List<IVikingData>();

    
	private bool OnDrag(DragGesture drag)
	{
        GameObject selected = null;
        IVikingData data = null;
        RaycastHit hit;
        // The drag picks the viking under its first point; a viking already being dragged cannot
        // be picked again.
        if (UICamera.Raycast(drag.FirstPoint, out hit))
        {
            if (IsViking(hit.transform.gameObject))
            {
                selected = hit.transform.gameObject;
                data = GetData(selected);
                if (data == null || m_ignoreds.Contains(data))
                    return false;

                // Collider off so the dragged object is not hit by other raycasts while it follows
                // the pointer.
                selected.GetComponent<Collider>().enabled = false;
                m_ignoreds.Add(data);
            }
        }

        if (selected == null)
            return false;
        
		Vector3 lastPosition = selected.transform.position;
		Vector2 lastReadedPtn = drag.FirstPoint;
		PlayVikingRelease(data);
        MagnetInfo magnet;
        if (m_dict.TryGetValue(data, out magnet))
        {
            // Raised above every pool order while dragged; restored to its normal order on
            // release.
            magnet.SetOrder(MaxOrder);
        }

		drag.OnDrag.Register( delegate(DragGesture d) {
			// Moves by the pixel delta since the last callback, converted to world units.
			Vector2 translate = drag.LastPoint - lastReadedPtn;
            selected.transform.position = selected.transform.position + V2ToV3transformed(translate);
			lastReadedPtn = drag.LastPoint;
		});

		drag.OnDragComplete.Register(delegate(DragGesture d) {
			var party = PartyManager.Party;
			if (party.IsInUse (data))
			{
				// A party member released with y below half the screen height leaves the party,
				// and released over an open slot it moves there. A collection viking joins only
				// when released over an open slot. Any other release changes nothing, and the
				// magnet pulls the viking back.
				if (d.LastPoint.y < Screen.height/2)
				{
					party.RemoveViking( GetPartyPos(data) );
					PlayVikingRelease(data);
				}
				else
				{
					int id = GetSlotId(d.LastPoint);
					if (id != -1 && party.IsOpenSlot(id))
					{
						party.SetViking(id, GetPoolPos(data));
						PlayVikingRelease(data);
					}
				}
			}
			else
			{
				int id = GetSlotId(d.LastPoint);
				if (id != -1 && party.IsOpenSlot(id))
				{
					party.SetViking(id, GetPoolPos(data));
					PlayVikingRelease(data);
				}
			}

			// Ends the drag state set in OnDrag so the magnet moves the viking again.
			m_ignoreds.Remove(data);
			selected.GetComponent<Collider>().enabled = true;
            if(magnet != null)
            {
                magnet.SetOrder(GetOrder(data));
            }
		});
		
		return true;
	}
    
    /// <summary>
    /// Sorting order in bands of 40: slot 0 gets 160 and slot 4 gets 0. A pool viking at index k
    /// gets (k + 5) * 40, e.g. 200 for index 0.
    /// </summary>
    private int GetOrder(IVikingData data)
    {
        var party = PartyManager.Party;
        List<IVikingData> notUsedVikings = party.Pool;
        if (party.IsInUse(data))
        {
            for (int i = 0; i < 5; i++)
            {
                IVikingData current = party.GetVikingData(i);
                if (data.Equals(current))
                {
                    return (4 - i) * 40;
                }
            }
        }

        return (party.Pool.IndexOf(data) + 5) * 40;
    }
    
    /// <summary>
    /// One band above the highest pool order, since k at most Count - 1 gives (Count + 4) * 40.
    /// </summary>
    private int MaxOrder 
    {
        get {
            var party = PartyManager.Party;
            return (party.Pool.Count + 5) * 40;
        }
    }
    
	void PlayVikingRelease(IVikingData data)
	{
		if( _onVikingRelease != null )
		{
			// Picks the release sound for this viking; nothing plays when no clip set is assigned
			// or none is returned.
			OverlapToleranceRandomClipFX _instance = _onVikingRelease.GetSFX( data );
			if(_instance != null)
			{
				_instance.PlayUnrepeated(Vector3.zero, null, 0.0f);
			}
		}
	}

	/// <summary>
	/// Slot column under a screen point, split the same way as in OnTap, or -1 outside the ship
	/// rect.
	/// </summary>
	int GetSlotId(Vector2 pos)
	{
		Vector2 posResto = ScreenToScreenRelativeToHeight( pos );
		if (m_shipRect.Contains (posResto))
		{
			int idx = (int)((posResto.x - m_shipRect.x) / (m_shipRect.width / 5f));
			return idx;
		}
		return -1;
	}

	int GetPartyPos(IVikingData data)
	{
		var party = PartyManager.Party;
		for (int i = 0; i < 5; i++)
		{
			if (data.Equals (party.GetVikingData (i)))
			{
				return i;
			}
		}

		return -1;
	}
	
	int GetPoolPos(IVikingData data)
	{
		// Pool index plus one, so the first pool entry gives 1 and a viking not in the pool gives
		// 0.
		return PartyManager.Party.Pool.IndexOf(data) + 1;
  }
    
    void UpdateButtons()
    {
        // Page buttons only update while the collection is visible; the left one needs an earlier
        // page and the right one a later page.
        if(m_collectionAnchor.activeInHierarchy)
        {
            var next = m_first > 0;
            var back = m_first < Length - m_pageSize;
            
            m_leftButton.SetBool("IsActive", next);
            m_rightButton.SetBool("IsActive", back);
            m_leftButtonCollider.enabled = next;
            m_rightButtonCollider.enabled = back;
        }
    }
    
	/// <summary>
	/// Transform of the first pool viking outside the party that has a live magnet, or null.
	/// </summary>
	public Transform AnyFromPool{
		get {
            var party = PartyManager.Party;
            foreach (IVikingData v in party.Pool)
            {
                MagnetInfo info;
				if (!party.IsInUse(v) && m_dict.TryGetValue(v, out info) && info.GO != null)
                {
					return info.GO.transform;
				}
			}
			
			return null;
		}
	}
    
	/// <summary>
	/// Entries on the page sit in a row centred on the anchor: page size 3, distance 295 and scale
	/// 1 put them at -295, 0 and +295. Entries before the page park at -m_distance/2 and later ones
	/// at +m_distance/2, unscaled.
	/// </summary>
	Vector3 ListPositionFunction(int id)
	{
		int myId = id - m_first;
		
		if (myId >=0 && myId < m_pageSize)
			return m_collectionAnchor.transform.position + new Vector3(m_distance * m_collectionAnchor.transform.lossyScale.x * ( myId - (m_pageSize -1) * 0.5f ), 0 , 0);
		else
			return m_collectionAnchor.transform.position + new Vector3(myId < 0 ? -m_distance /2f : m_distance / 2f , 0 , 0);
	}

	float ListScale(int id)
	{
		return 1;
	}

	/// <summary>
	/// Party members are always shown; others only while the collection is visible and on the
	/// current page.
	/// </summary>
	bool Activity(IVikingData data)
	{
		var party = PartyManager.Party;
		if (party.IsInUse (data))
		{
			return true;
		}
		int idx = m_notUsedVikings.IndexOf (data);

		return m_collectionAnchor.activeInHierarchy &&  (idx >= m_first && idx < m_first + m_pageSize);
	}

	/// <summary>
	/// Trims the list to Length, then overwrites it in place in pool order, skipping pool index 0
	/// unless CanUseThork is true.
	/// </summary>
	private void UpdateNotUsedViking()
	{
		while (m_notUsedVikings.Count > Length)
		{
			m_notUsedVikings.RemoveAt (m_notUsedVikings.Count - 1);
		}

		var party = PartyManager.Party;
		int idx = 0;
		var tot = SortedPool;

		for (int j = 0; j < tot.Count; j++)
		{
			var v = tot[j];
            
			bool cond = !party.IsInUse (v);
			if (cond)
			{
				if (j != 0 || party.CanUseThork())
				{
					if (idx >= m_notUsedVikings.Count)
					{
						m_notUsedVikings.Add (v);
						idx++;
					}
					else
					{
						m_notUsedVikings [idx++] = v;
					}
				}
			}
		}
	}

	/// <summary>
	/// Derived state is refreshed before the magnets so their targets use this frame's values.
	/// </summary>
	void Update()
	{
		UpdateLocks();
		UpdateButtons();
		UpdateNotUsedViking();

		var party = PartyManager.Party;
		var pool = party.Pool;

		if (! party.CanUseThork ())
		{
			// Removes the first entry of the list Pool returned, so that entry gets no magnet this
			// frame and any existing magnet for it is destroyed below.
			pool.RemoveAt(0);
		}

		foreach (var v in pool)
		{
			MagnetInfo m_info;
			// New magnets start at their target and get their sorting order once.
			if (!m_dict.TryGetValue (v, out m_info))
			{
				m_info = new MagnetInfo (m_vikingsAnchor.transform, 
					GetRealPosition (v), GetRealScale (v), 
					Activity (v), v);

				m_dict.Add (v, m_info);
				m_info.SetOrder (GetOrder (v));
			}

			var inUse = party.IsInUse(v);
            var isIgnored = m_ignoreds.Contains(v);
			// Snap while the ship or collection animator is not in its resting state, so magnets
			// track those animations exactly; never for a viking being dragged.
			bool magnetBypass = 
				(inUse && !m_ship.GetCurrentAnimatorStateInfo(0).IsName("Stay")) ||
				(!inUse && !m_collection.GetCurrentAnimatorStateInfo(0).IsName("PartyScreenStay"));

			m_info.Update (
					magnetBypass && !isIgnored, 
					m_ignoreds.Contains(v) , 
					GetRealPosition (v), GetRealScale (v), 
					Activity (v),
					m_magnetAcceleration , m_magnetDistanceAcceleration);
		}

		// Iterates a copy of the keys, because removing from a Dictionary while enumerating it
		// throws.
		foreach (var v in new List<IVikingData>(m_dict.Keys))
		{
			if (!pool.Contains (v))
			{
				var m_info = m_dict [v];
				m_info.Destroy ();
				m_dict.Remove (v);
			}
		}
	}

	/// <summary>
	/// Editor aid: outlines the five slot columns, the collection rect and the ignore rects in
	/// world space.
	/// </summary>
	void OnDrawGizmos()
    {
        for (int i = 0; i < 5; i++)
        {
            DrawRect(ScreenRelativeToHeightToWorld(new Vector2(m_shipRect.xMin + m_shipRect.width * (i) / 5f, m_shipRect.yMin)),
                ScreenRelativeToHeightToWorld(new Vector2(m_shipRect.xMin + m_shipRect.width * (i + 1) / 5f, m_shipRect.yMax)),
                Color.red, 0.1f);
        }

        DrawRect(ScreenRelativeToHeightToWorld(new Vector2(m_collectionRect.xMin, m_collectionRect.yMin)),
            ScreenRelativeToHeightToWorld(new Vector2(m_collectionRect.xMax, m_collectionRect.yMax)),
            Color.red, 0.1f);
        
        foreach (Rect r in m_backIgnoreRects)
        {
            DrawRect(ScreenRelativeToHeightToWorld(new Vector2(r.xMin, r.yMin)),
                ScreenRelativeToHeightToWorld(new Vector2(r.xMax, r.yMax)),
                Color.red, 0.1f);
        }
	}
    
    /// <summary>
    /// Draws the rect's two diagonals.
    /// </summary>
    private void DrawRect( Rect r, float time )
    {
        Debug.DrawLine(V2ToV3(r.center - new Vector2(r.width, r.height) / 2), V2ToV3(r.center + new Vector2(r.width, r.height) / 2), Color.red, time);
        Debug.DrawLine(V2ToV3(r.center - new Vector2(r.width, -r.height) / 2), V2ToV3(r.center + new Vector2(r.width, -r.height) / 2), Color.red, time);
    }
    
    private void DrawRect(Vector2 min, Vector2 max, Color color, float time)
    {
        Debug.DrawLine(V2ToV3(min), V2ToV3(new Vector2(min.x, max.y)), color, time);
        Debug.DrawLine(V2ToV3(min), V2ToV3(new Vector2(max.x, min.y)), color, time);
        Debug.DrawLine(V2ToV3(max), V2ToV3(new Vector2(min.x, max.y)), color, time);
        Debug.DrawLine(V2ToV3(max), V2ToV3(new Vector2(max.x, min.y)), color, time);
    }
    
    /// <summary>
    /// Draws a small cross centred on v.
    /// </summary>
    private void DrawVec(Vector2 v, float time)
    {
        Debug.DrawLine(V2ToV3(v - Vector2.one * 0.1f), V2ToV3(v + Vector2.one * 0.1f), Color.red, time);
        Debug.DrawLine(V2ToV3(v - new Vector2(1, -1) * 0.1f), V2ToV3(v + new Vector2(1, -1) * 0.1f), Color.red, time);
    }

    private Vector2 ScreenRelativeToWorld(Vector2 relativePos)
    {
        return ScreenToWorld(new Vector2(relativePos.x * Screen.width , relativePos.y * Screen.height));
    }

	/// <summary>
	/// Inverse of ScreenToScreenRelativeToHeight, then mapped to world space.
	/// </summary>
	private Vector2 ScreenRelativeToHeightToWorld(Vector2 relativePos)
	{
		return ScreenToWorld(new Vector2(relativePos.x * Screen.height + (Screen.width - Screen.height)/2, relativePos.y * Screen.height));
	}
    
	/// <summary>
	/// Measures from the left edge of a centred square as tall as the screen: on 1920x1080, pixel
	/// (960, 540) gives (0.5, 0.5).
	/// </summary>
	private Vector2 ScreenToScreenRelativeToHeight(Vector2 screenPos)
	{
		return new Vector2( (screenPos.x - (Screen.width - Screen.height)/2) / Screen.height, screenPos.y / Screen.height);
	}

	private Vector2 ScreenToWorld(Vector2 screenPos)
	{
		Camera cam = Camera.main;
		float orthoSizeY = cam.orthographicSize;
		// Orthographic mapping where the screen height spans 2 * orthographicSize world units.
		// With size 5, aspect 16/9 and a 1080-pixel-high screen, x = 0 maps to camera x minus
		// about 8.89 and x = 960 maps to camera x.
		Vector3 worldPos = new Vector2( cam.transform.position.x - (orthoSizeY * cam.aspect - screenPos.x/ (float)Screen.height * orthoSizeY * 2), cam.transform.position.y - orthoSizeY + screenPos.y/ (float)Screen.height * orthoSizeY * 2);
		return worldPos;
	}
    
    /// <summary>
    /// Both page steps go through First, which clamps and refreshes the buttons.
    /// </summary>
    public void NextPage()
    {
        First += m_pageSize;
    }
    
    public void PreviousPage()
    {
        First -= m_pageSize;
    }
}
