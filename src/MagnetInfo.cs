/*
 * Wraps one instantiated prefab that glides toward a target position and scale each frame, with a
 * speed that grows with time and with distance. The constructor creates the object under a parent
 * and forwards any button click to OnClicked. The owner then calls Update every frame with the
 * target, and Destroy when finished. While the object moves its collider is off, so it can only be
 * hit once it comes to rest.
 */
using UnityEngine;
using GALLAVEL.Utils.Unity;

public class MagnetInfo
{
	/// <summary>
	/// Current speed in world units per second; reset to 0 on every snap.
	/// </summary>
	private float m_velocity;

	private IVikingData _data;
    private int m_xuncho;
	private string _prefabPath;
	private bool _wasActive;
	private int? _sortingOrder;

    public MagnetInfo(Transform parent, Vector3 initialPosition, Vector3 initialScale, bool initialActivity, IVikingData data, string PrefabPath, int? sortingOrder = null )
	{
		_prefabPath = PrefabPath;
		_data = data;
		_sortingOrder = sortingOrder;

        // Viking reloads the prefab from Resources at _prefabPath on each access.
        GO = (GameObject)GameObject.Instantiate(Viking, initialPosition, Quaternion.identity);
		GO.transform.parent = parent;
		GO.transform.localScale = initialScale;
		GO.SetActive( initialActivity );

        if (sortingOrder != null)
        {
            Algorithm.SetSortingOrderUpTo( GO, sortingOrder.Value );
        }

        // _onClicked is already set here, because field initializers run before the constructor
        // body.
        K10Button kbutton = GO.GetComponent<K10Button>();
        if (kbutton != null)
        {
            kbutton.OnClickEvent.Register(_onClicked);
        }
    }

    /// <summary>
    /// Uses the prefab at Resources path "Viking" with no sorting order.
    /// </summary>
    public MagnetInfo(Transform parent, Vector3 initialPosition, Vector3 initialScale, bool initialActivity, IVikingData data) : this(parent, initialPosition, initialScale, initialActivity, data, "Viking") { }
    
    private CEventSlot _onClicked = new CEventSlot();

	public GameObject GO {
		get; 
		private set; 
	}
    
    public IEventRegister OnClicked => _onClicked;
    
	private GameObject Viking 
	{
		get 
		{ 
			return Resources.Load<GameObject>(_prefabPath);
		}
	}

	public void SetOrder(int minOrder)
	{
		Algorithm.SetSortingOrderUpTo(GO, minOrder);
	}

	/// <summary>
	/// bypass snaps to the target. ignored freezes the object where it is and leaves the collider
	/// and the active state untouched.
	/// </summary>
	public void Update(bool bypass, bool ignored, Vector3 desiredPosition, Vector3 desiredScale, bool realyActive, float m_acceleration, float m_distanceAccelerationFactor)
	{
		if(bypass)
		{
			GO.transform.localScale = desiredScale;
			GO.transform.position = desiredPosition;
			m_velocity = 0;
		}

        if (GO.activeSelf)
        {
            // When _sortingOrder is null the sum with 2 is null too, so the shower gets no order.
            var datas = GO.GetComponentsInChildren<VikingDataShower>();
            foreach (VikingDataShower data in datas)
            {
                data.SetViking(_data, _sortingOrder + 2);
            }
        }

        if (ignored)
		{
			m_velocity = 0;
			return;
		}

		Vector3 actualPosition = GO.transform.position;
		// Example: with acceleration 5, distance factor 15, dist 100 and a 0.02 s frame, speed
		// rises from 0 by 0.1 + 30 = 30.1, so the next frame moves about 0.6 units.
		float delta = m_velocity * Time.deltaTime;
		float dist = Vector3.Distance(actualPosition, desiredPosition);

		if (delta < dist)
		{
			Vector3 direction = (desiredPosition - actualPosition).normalized;
			Vector3 translate = direction * delta;
			// Scale closes half of the same fraction of the gap that the position covers this
			// frame.
			GO.transform.localScale += (desiredScale - GO.transform.localScale) * (translate.magnitude / dist) / 2;
			GO.transform.position += translate ;
			m_velocity += m_acceleration * Time.deltaTime + m_distanceAccelerationFactor * dist * Time.deltaTime;
		}
		else
		{
			// This step would reach or pass the target, so snap to it and stop.
			GO.transform.localScale = desiredScale;
			GO.transform.position = desiredPosition;
			m_velocity = 0;
		}

		// Collider on only at rest, so a moving object cannot be tapped or dragged.
		GO.GetComponent<Collider>().enabled = Mathf.Approximately( m_velocity, 0 );

		// Evaluated after the latch, so the active state ends up matching realyActive for this
		// frame.
		_wasActive |= realyActive;

		GO.SetActive(_wasActive && realyActive);
	}

	public void Destroy()
	{
		GameObject.Destroy(GO);
	}
}
