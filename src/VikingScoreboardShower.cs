/*
 * Shows one viking on a scoreboard: SetViking spawns a dancing viking and starts a coroutine.
 * After a delay, that coroutine spawns an XP bar and an XP delta label, and the bar calls Shout to
 * make the viking jump.
 */
using UnityEngine;
using System.Collections.Generic;

public class VikingScoreboardShower : MonoBehaviour 
{
	[SerializeField]
	private ESortLayers _vikingLayer;
	[SerializeField]
	private int _orderOffset;
    [SerializeField]
    private float m_delaySeconds;
    [SerializeField]
    private Transform m_barPosition;
    [SerializeField]
    private GameObject m_barGO;
    [SerializeField]
    private Transform m_xpDeltaPosition;
    [SerializeField]
    private GameObject m_xpDeltaGO;
    private GameObject _vikingInstance;
	private AnimatedScoreboardXpBar _xpBar;
	
	/// <summary>
	/// 0 until CreateData has created the bar.
	/// </summary>
	public float GrowSpeed 
	{
		get {	return _xpBar != null ? _xpBar.GrowSpeed : 0.0f;	}
	}
	
	public void SetViking(MonoBehaviour behaviour, IVikingData data)
	{
		_vikingInstance = VikingInfoShower.CreateDancingViking(data, transform, _vikingLayer, _orderOffset);
		enabled = true;
		// The coroutine runs on the given behaviour, not on this component.
		behaviour.StartCoroutine(CreateData(data));
	}

	public void Shout()
	{
	    if (_vikingInstance != null)
	    {
	        _vikingInstance.GetComponentInChildren<Animator>().SetTrigger("Jump");
	    }
	}

    private System.Collections.IEnumerator CreateData(IVikingData data)
    {
        // Nothing is shown for a null viking or one of the null viking class.
        bool show = data != null && !CVikingParty.NullVikingClass.Equals(data.GetVikingClass());
        if( show )
        {
            
            yield return new WaitForSeconds(m_delaySeconds);
            // All four prefab and position references are needed; if any is missing, no bar
            // appears.
            if(m_xpDeltaPosition != null && m_xpDeltaGO != null && m_barPosition != null && m_barGO != null )
            {
                GameObject xp = (GameObject)Instantiate(m_xpDeltaGO, m_xpDeltaPosition.position, m_xpDeltaPosition.rotation);
                GameObject bar = (GameObject)Instantiate(m_barGO, m_barPosition.position, m_barPosition.rotation);
                var label = xp.GetComponent<AnimatedXpDeltaBar>();
                _xpBar = bar.GetComponent<AnimatedScoreboardXpBar>();
    
                
                    // The callback makes the dancing viking jump through Shout.
                    _xpBar.SetData(data, label, ( )=> { Shout(); } );
                
                
                
                // Parented under their anchors with scale reset to one, so they take the anchor's
                // size.
                bar.transform.parent = m_barPosition.transform;
                xp.transform.parent = m_xpDeltaPosition.transform;
                xp.transform.localScale = Vector3.one;
                bar.transform.localScale = Vector3.one;
            }
        }
    }
}
