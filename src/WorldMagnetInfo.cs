/*
 * Moves one world object toward a target with speed that grows with time and distance. It fades
 * the sprite and turns off the collider and animator flag while hollow. The owner calls Update
 * every frame and Destroy when finished.
 */
using UnityEngine;

public class WorldMagnetInfo
{
	public GameObject GO { get; private set; }

	public Animator Animator { get; private set; }

	private float m_velocity;

	/// <summary>
	/// The alpha is animated toward a target value. The constructor starts it at fully visible.
	/// </summary>
	private FloatAnimator _alpha = new FloatAnimator(0, 1, 20, 20, 50);

	private bool _hollow;
	public WorldMagnetInfo(GameObject reference, Transform parent, Vector3 initialPosition)
	{
		this.GO = BuildValid(reference, initialPosition);
		// The object is built at its world position first. Parenting keeps that position, and the
		// local scale is then reset.
		this.GO.transform.parent = parent;
		this.GO.transform.localScale = Vector3.one;

		this.Animator = GO.GetComponent<Animator>();

		_alpha.SetDesire(1);
		_alpha.Start(1);
	}

	private GameObject BuildValid(GameObject reference, Vector3 initialPosition)
	{
		GameObject GO;
		if (reference == null)
		{
			GO = new GameObject();
			GO.transform.position = initialPosition;

			SpriteRenderer r = GO.AddComponent<SpriteRenderer>();
			r.sprite = Resources.Load<Sprite>("DefaultWorld");
		}
		else
		{
			GO = GameObject.Instantiate(reference, initialPosition, Quaternion.identity) as GameObject;
		}
		
		// A sphere collider is added if none exists, so the collider toggle in UpdateHollow always
		// finds one.
		if (GO.GetComponentInChildren<Collider>() == null)
		{
			SphereCollider sc = GO.AddComponent<SphereCollider>();
		}

		return GO;
	}

	public void Update(Vector3 desiredPosition, bool hollow, float m_acceleration, float m_distanceAccelerationFactor)
	{
		Vector3 currentPosition = GO.transform.position;
		float displacement = m_velocity * Time.deltaTime;
		float totalDistance = Vector3.Distance(currentPosition, desiredPosition);
		// On the first frame the velocity is 0, so the object does not move and only picks up
		// speed. For example, with velocity 2 and deltaTime 0.1 the step is 0.2. At a distance of
		// 5, with acceleration 1 and a factor of 0.5, the velocity becomes 2 + 0.1 + 0.25 = 2.35.
		if (displacement < totalDistance)
		{
			Vector3 dir = (desiredPosition - currentPosition).normalized;
			Vector3 displacementVector = dir * displacement;

			GO.transform.position += displacementVector;

			m_velocity = m_velocity + (m_acceleration * Time.deltaTime) + (m_distanceAccelerationFactor * totalDistance * Time.deltaTime);
		}
		else
		{
			// If a step would reach or pass the target, the object snaps to it and the speed
			// resets. The next move then starts from rest.
			GO.transform.position = desiredPosition;
			m_velocity = 0;
		}
		UpdateHollow(hollow);
	}


	private void UpdateHollow(bool hollow)
	{
		// The alpha target is refreshed every frame. The collider and animator change only when
		// the hollow flag flips, and _hollow starts false.
		_alpha.SetDesire(hollow ? 0 : 1);
		_alpha.Update(Time.deltaTime);

		SpriteRenderer r = GO.GetComponentInChildren<SpriteRenderer>();
		if(r != null)
		{
			r.color = new Color(1, 1, 1, _alpha.Value);
		}

		if (_hollow != hollow)
		{
			GO.GetComponentInChildren<Collider>().enabled = !hollow;
			Animator anim = Animator;
			if (anim != null)
			{
				anim.SetBool("HollowMode", hollow);
			}
			_hollow = hollow;
		}
	}

	public void Destroy()
	{
		GameObject.Destroy(GO);
	}
}
