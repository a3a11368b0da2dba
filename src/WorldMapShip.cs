/*
 * Moves a ship across a world map. SetWorld places it on a saved or initial node; GoTo runs a
 * shortest-route search from the current node and stores the resulting legs, and LateUpdate then
 * accelerates along them, drops each finished leg, updates the current node and invokes the reach
 * callback when none remain. SetPosition turns each frame's movement into a facing flag and a tilt
 * target. A shared semaphore, held while the entry and fly-out coroutines play, makes GoTo ignore
 * orders and keeps the ship level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMapShip : MonoBehaviour
{
	/// <summary>
	/// Vertical lift added to every node or curve position the ship is placed at.
	/// </summary>
	[SerializeField] private float _height = 0.05f;
	[SerializeField] private float _maxSpeed = 1f;
	[SerializeField] private float _acceleration = 1f;
	[SerializeField] private float _deacceleration = 1f;

	[SerializeField]
	private AudioLoop		_idleSFX;

	[SerializeField]
	private AudioLoop		_travelingSFX;

	[SerializeField] private RandomClipFX _FlyOutSFX;
	[SerializeField] private RandomClipFX _FlyInSFX;

	private ILoopSFX _idleSfxInstance;
	private ILoopSFX _travelingSfxInstance;

	/// <summary>
	/// Held by the entry and fly-out coroutines; while it is not free, GoTo ignores orders, the
	/// idle loop is silenced and the tilt is held level.
	/// </summary>
	private Semaphore _transition = new Semaphore();

	private List<ShipNodeNodeRoute> _path = new List<ShipNodeNodeRoute>();
	private float _speed = 0f;
	private Animator _animator;
	/// <summary>
	/// Tilt in radians, wrapping over minus pi to pi; SetPosition sets its target and LateUpdate
	/// advances it only while the semaphore is free.
	/// </summary>
	private CircularFloatAnimator _angle = new CircularFloatAnimator(-Mathf.PI, Mathf.PI, 200f, 200f, 200f);
    /// <summary>
    /// Callback of the current GoTo, cleared once it has been invoked on arrival.
    /// </summary>
    private System.Action _onReach = null;

	private WorldNode _currentNode = null;

	/// <summary>
	/// Distance covered along the first leg of _path; LateUpdate subtracts each finished leg's
	/// length from it.
	/// </summary>
	private float _travel = 0f;

	/// <summary>
	/// Throws until SetWorld has assigned a current node.
	/// </summary>
	public float InitialPosition { get { return _currentNode.transform.position.x; } }

    public WorldNode CurrentNode { get { return _currentNode; } }

    /// <summary>
    /// Chekc wether or not the ship is at the given node.
    /// </summary>
    public bool IsAt(WorldNode node)
    {
        return (_currentNode != null && _currentNode == node);
    }


	/// <summary>
	/// Starts the tilt level and clears the first particle system found among the children,
	/// inactive ones included.
	/// </summary>
	private void Awake () {
		_animator = GetComponent<Animator>();
		_angle.Start (0f);

		GetComponentInChildren<ParticleSystem> (true).Clear ();
	}

	/// <summary>
	/// Writes the animator only on a change, so IsTraveling is set once per start or stop rather
	/// than every frame.
	/// </summary>
	private void SetTravel (bool travel) {
		if (_lastTravel != travel) {
			_lastTravel = travel;
			_animator.SetBool ("IsTraveling", travel);
		}
	}

	/// <summary>
	/// Drops the remaining legs but keeps _currentNode and _speed; the next LateUpdate snaps the
	/// ship back onto the current node.
	/// </summary>
	public void Stop () {
		_path.Clear ();
		_travel = 0f;
		SetTravel (false);
	}

	private IWorldInstance _world;
	private bool _active = false;
	private bool _lastTravel = false;


	/// <summary>
	/// A null world hides the ship. Otherwise the object is activated first, since a coroutine can
	/// only start on an active object, the entry plays, and the ship starts on the initial node
	/// unless the saved name matches a node reachable from it; if another node with that name
	/// follows a reachable match, an error is logged and the initial node is used.
	/// </summary>
	public void SetWorld (WorldInstance world) {
		_world = world;

		if (_world != null) {
			SetActivity (true);
			StartCoroutine (DelayedEntry (0.3f));
			_currentNode = world.InitialNode;

            string shipName = WorldScreenData.ShipNode.Get;

            if (shipName != null)
            { 
                bool found = false;

			    for(int i=0; i<_world.NodeCount; i++)
			    {
				    WorldNode node = _world.Node(i);

                    if (node.SaveName == shipName)
                    {
                        if (found)
                        {
                            Debug.LogError("This world has two nodes with same name save could not distinguish witch ship should be placed");
                            _currentNode = _world.InitialNode;
                            break;
                        }

                        if (HasPath(_world.InitialNode, node))
                        {
                            _currentNode = node;
                            found = true;
                        }
                    }
			    }
            }

			// Placing the ship sets a new tilt target, and the tilt animator is restarted at that
			// target, as Awake does with zero.
			SetPosition (_currentNode.transform.position + _height * Vector3.up);
			_angle.Start(_angle.DesiredValue);
			_animator.SetBool("Reverse", false);

		} else {
			SetActivity(false);
		}
	}

    /// <summary>
    /// A node counts as reachable from itself here, because Astar marks its start visited before
    /// searching and so never returns a route ending there.
    /// </summary>
    private bool HasPath(WorldNode from, WorldNode to)
    {
        return (from == to || Astar(from, to) != null);
    }

	public void SetPosition (Vector3 position) {

		Vector3 pastPos = transform.localPosition;
		transform.position = position;
		Vector3 currentPos = transform.localPosition;

		// Heading comes from the change in local position; a move of effectively zero length sets
		// a level tilt target instead.
		if (!Mathf.Approximately(Vector3.Distance (pastPos, currentPos), 0f)) {

			float desiredAngle = Mathf.Atan2 (currentPos.y - pastPos.y, currentPos.x - pastPos.x);
			// Headings past plus or minus 90 degrees point leftward and ask for the Reverse flag.
			bool desireReverse = (desiredAngle > Mathf.PI*0.5f || desiredAngle < -Mathf.PI*0.5f);
			bool reverse = _animator.GetBool ("Reverse");

			// The flag only flips when the heading is more than 0.05 pi (9 degrees) away from
			// vertical, so near-vertical motion does not toggle it back and forth.
			if (desireReverse != reverse && 
			    Mathf.Abs(Mathf.Abs (desiredAngle) - Mathf.PI*0.5f) > Mathf.PI*0.05f
			    ) {
				_animator.SetBool ("Reverse", desireReverse);
				reverse = desireReverse;
			}

			// A reversed ship measures tilt from the opposite direction, so the angle is shifted
			// by pi; e.g. moving left and slightly up at 170 degrees becomes minus 10 degrees.
			if(reverse) {
				if(desiredAngle > 0f) {
					desiredAngle -= Mathf.PI;
				}else if (desiredAngle < 0f) {
					desiredAngle += Mathf.PI;
				}
			}
			// Limits the tilt to plus or minus pi/3 (60 degrees), keeping its sign.
			desiredAngle = Mathf.Sign (desiredAngle) * Mathf.Min (Mathf.Abs(desiredAngle), Mathf.PI/3f);

			_angle.SetDesire(desiredAngle);
		} else {
			_angle.SetDesire(0f);
		}

	}

	/// <summary>
	/// Deactivating the object also stops LateUpdate from running.
	/// </summary>
	private void SetActivity (bool active) {
		_active = active;
		gameObject.SetActive (active);
	}

    /// <summary>
    /// Search record: _w is the summed leg length from the start and _path the legs taken; with no
    /// legs its destination is _start.
    /// </summary>
    private class PFRecord
    {
        public float _w;
        public WorldNode _start;
        public List<ShipNodeNodeRoute> _path = new List<ShipNodeNodeRoute>();

        public WorldNode Destination
        {
            get { return _path.Count == 0 ? _start : _path[_path.Count - 1].Destination; }
        }

        public override string ToString()
        {
            WorldNode dest = Destination;
            string name = dest != null ? dest.name : "NULL";
            return string.Format("[{0}({1})]", name, _w);
        }
    }

    /// <summary>
    /// Builds an adjacency map from every cleared node's paths, skipping hidden and super hidden
    /// paths unless the ship carries the matching detector, then runs a uniform-cost search from
    /// from to to. Returns the cheapest record ending at to, or null when to is unreachable or
    /// equals from. Only nodes of to's world are considered.
    /// </summary>
    private PFRecord Astar(WorldNode from, WorldNode to)
    {
		IVikingParty party = PartyManager.Party;

        IWorldProgression progression = party.Progression;
        IShip ship = party.Ship;
		bool mysteryDetector = ship.Contains(ShipUpgradeFactory.MysteryDetector);
		bool superMysteryDetector = ship.Contains(ShipUpgradeFactory.SuperMysteryDetector);

        Dictionary<WorldNode, List<ShipNodeNodeRoute>> paths = new Dictionary<WorldNode, List<ShipNodeNodeRoute>>();

        WorldInstance world = to.ParentWorld;

        for(int i=0; i<world.NodeCount; i++)
        {
            WorldNode node = world.Node(i);
            if (progression.Cleared(node))
            {
                List<ShipNodeNodeRoute> route;
                if (!paths.TryGetValue(node, out route))
                {
                    route = new List<ShipNodeNodeRoute>();
                    paths[node] = route;
                }

                for(int j=0; j<node.PathCount; j++)
                {
                    WorldPath p = node.Path(j);

					if(p.PathType == EPathType.HIDDEN && !mysteryDetector){
						continue;
					}
					if(p.PathType == EPathType.SUPER_HIDDEN && !superMysteryDetector){
						continue;
					}

                    WorldNode destination = p.Destination;

                    List<ShipNodeNodeRoute> destinationRoute;
                    if (!paths.TryGetValue(destination, out destinationRoute))
                    {
                        destinationRoute = new List<ShipNodeNodeRoute>();
                        paths[destination] = destinationRoute;
                    }

					// Each path adds a leg from each end, and a leg leads to the path's other end,
					// so uncleared nodes still gain legs back toward cleared neighbours. A path
					// listed by two cleared nodes adds repeated legs; the visited checks discard
					// the extras.
					destinationRoute.Add(new ShipNodeNodeRoute(destination, p));
					route.Add(new ShipNodeNodeRoute(node, p));
                }
            }
        }

        Dictionary<WorldNode, PFRecord> visited = new Dictionary<WorldNode, PFRecord>();
        // Marking the start visited keeps any leg from leading back into it.
        visited[from] = new PFRecord() { _start = from };

        List<PFRecord> queue = new List<PFRecord>();

        if (paths.ContainsKey(from))
        {
            List<ShipNodeNodeRoute> fromRoute = paths[from];
            for (int i = 0; i < fromRoute.Count; i++)
            {
                ShipNodeNodeRoute forwards = fromRoute[i];

                if (visited.ContainsKey(forwards.Destination))
                    continue;

                PFRecord record = new PFRecord();

                record._w = forwards.Length;
                record._path = new List<ShipNodeNodeRoute>() { forwards };

                queue.Add(record);
            }
        }

        PFRecord result = null;

        while (result == null && queue.Count > 0)
        {
            PFRecord min = queue[0];
            int index = 0;

            // Takes the cheapest queued record by linear scan; on ties the earliest queued wins.
            for (int i = 1; i < queue.Count; i++)
            {
                if (queue[i]._w < min._w)
                {
                    min = queue[i];
                    index = i;
                }
            }

            queue.RemoveAt(index);

            // A node can be queued by several records; only the first one popped, which is the
            // cheapest, is kept.
            if (visited.ContainsKey(min.Destination))
                continue;

            visited[min.Destination] = min;

            if (min.Destination == to)
            {
                result = min;
                break;
            }

            // Only acquired nodes are expanded; others can end a route but never be passed
            // through, so A to B to C fails when B is not acquired.
            if (paths.ContainsKey(min.Destination) && progression.IsAcquired(min.Destination))
            {
                List<ShipNodeNodeRoute> minNodeRoute = paths[min.Destination];
                for (int i = 0; i < minNodeRoute.Count; i++)
                {
                    ShipNodeNodeRoute forwards = minNodeRoute[i];

                    if (visited.ContainsKey(forwards.Destination))
                        continue;

                    PFRecord record = new PFRecord();

                    // e.g. a record of weight 3 extended by a leg of length 2 is queued with
                    // weight 5.
                    record._w = min._w + forwards.Length;
                    // Each record gets its own copy of the leg list, so sibling records never
                    // share one.
                    record._path = new List<ShipNodeNodeRoute>(min._path);
                    record._path.Add(forwards);

                    queue.Add(record);
                }
            }

            // Drops queued records whose node has just been settled, keeping the queue short.
            for(int i=queue.Count-1; i >= 0; i--)
            {
                if (visited.ContainsKey(queue[i].Destination))
                {
                    queue.RemoveAt(i);
                }
            }
        }
        
        return result;
    }

    /// <summary>
    /// Replaces the route only when a search succeeds. _travel is kept when the new first leg leads
    /// to the same node, so a redirect mid-leg continues from the current distance; otherwise it
    /// restarts at zero. A failed search stops the ship.
    /// </summary>
    private bool PathFinding(WorldNode desired)
    {
        PFRecord results = Astar(_currentNode, desired);

        if (results != null)
        {
            if (_path.Count == 0 || results._path.Count == 0 || _path[0].Destination != results._path[0].Destination)
                _travel = 0f;

            _path = results._path;
        }
        else
        {
			Stop ();
        }

        return results != null;
    }

    private void DebugPath()
    {
        string path = "Path = ";
        for (int i = 0; i < _path.Count; i++)
            path += " " + _path[i];
        Debug.LogError(path);

    }
    /// <summary>
    /// Returns true without acting while a transition holds the semaphore. On a found route it
    /// stores the callback and saves the target's name, which SetWorld reads back; with no route
    /// but the ship already at the target, the callback runs at once. Returns false only when
    /// neither holds.
    /// </summary>
    public bool GoTo(WorldNode desired, System.Action onReach)
    {
		if (!_transition.Free) {
			return true;
		}

        _onReach = null;
        bool liable = PathFinding(desired);

        if (liable)
        {
            _onReach = onReach;
			WorldScreenData.ShipNode.Set = desired.SaveName;
        }
		else if(_currentNode == desired)
        {
            onReach();
            return true;
        }

        return liable;
    }

	/// <summary>
	/// The callback runs only after the 1.2-second fly-out, during which GoTo is ignored.
	/// </summary>
	public void Vanish(System.Action onReach){
		StartCoroutine (Delayed (onReach));
	}

	/// <summary>
	/// Releases both sound loops when the object is disabled, such as by SetActivity(false).
	/// </summary>
	private void OnDisable()
	{
       _travelingSFX.Release();
       _idleSFX.Release();
	}

	private void LateUpdate()
	{
		if (!gameObject.activeSelf) {
			return;
		}

		float delta = Time.deltaTime;

		if (_path.Count > 0) {
			// Leg lengths are sampled on every read, so the total is rebuilt each frame.
			float totalLength = 0f;
			for (int i = 0; i < _path.Count; i++) {
				totalLength += _path[i].Length;
			}

			float remaining = totalLength - _travel;
			float accelerated = _speed + _acceleration * delta;
			// sqrt(2 d s) is the fastest speed from which deceleration d still stops within
			// distance s; e.g. d = 1 with 2 units left allows at most 2 units per second.
			float brakingSpeed = Mathf.Sqrt (Mathf.Abs (2f * _deacceleration * remaining));
			// Keeps the smaller of the accelerated and braking speeds, then caps it at _maxSpeed.
			float speed = Mathf.Sign (accelerated) * Mathf.Min (Mathf.Abs (accelerated), Mathf.Abs (brakingSpeed));
			_speed = Mathf.Clamp (speed, -_maxSpeed, _maxSpeed);

			// Snaps to the end when this frame's step would overshoot, so the ship never moves
			// past the final node.
			if (Mathf.Abs (_speed * delta) >= Mathf.Abs (remaining)) {
				_travel = totalLength;
			} else {
				_travel += _speed * delta;
			}

			// Consumes every leg fully covered this frame and carries the excess into the next;
			// e.g. _travel 5 over legs of 3 and 4 leaves _travel 2 on the second leg.
			while (_path.Count > 0 && _travel >= _path[0].Length) {
				_travel -= _path[0].Length;
				_currentNode = _path[0].Destination;
				Debug.Log ("Set current node = " + _currentNode.SaveName);
				_path.RemoveAt (0);
			}

			// On arrival the callback runs once, then speed and distance are zeroed for the next
			// route.
			if (_path.Count == 0) {
				if (_onReach != null) {
					_onReach ();
					_onReach = null;
				}
				_speed = 0f;
				_travel = 0f;
			}
		}

		SetTravel (_path.Count > 0);

		if (_path.Count > 0) {
			// Mid-route the ship follows the first leg's curve, and the traveling loop replaces
			// the idle one.
			SetPosition (_path[0].GetPosition (_travel) + _height * Vector3.up);
			_travelingSFX.Acquire (transform);
			_idleSFX.Release ();
		} else {
			_travelingSFX.Release ();
			// The idle loop plays only at rest and while no transition holds the semaphore.
			if (_transition.Free) {
				_idleSFX.Acquire (transform);
			} else {
				_idleSFX.Release ();
			}

			if (_currentNode != null) {
				SetPosition (_currentNode.transform.position + _height * Vector3.up);
			}
		}

		// Tilt advances only while the semaphore is free; during a transition it is restarted at
		// zero and the ship held level each frame.
		if (_transition.Free) {
			_angle.Update (Time.deltaTime);
			transform.rotation = Quaternion.Euler (0f, 0f, _angle.Value * 180f / Mathf.PI);
		} else {
			_angle.Start (0f);
			transform.rotation = Quaternion.Euler (0f, 0f, 0f);
		}
	}

	/// <summary>
	/// Runs only while the animator's IsActive flag is off. Holds the semaphore and keeps the ship
	/// level for the delay, then plays the fly-in sound, clears particles, raises IsActive and
	/// releases the semaphore.
	/// </summary>
	private IEnumerator DelayedEntry (float delay)
	{
		if (!_animator.GetBool ("IsActive")) {
			string semaphoreName = "Entry" + K10Random.Value;
			_transition.BlockButDoNotIncrease (semaphoreName);
			_angle.Start (0f);

			yield return new WaitForSeconds (delay);

			_FlyInSFX.PlaySomeClip (transform, null, 0f);
			_angle.Start (_angle.DesiredValue);
			GetComponentInChildren<ParticleSystem> (true).Clear ();
			_animator.SetBool ("IsActive", true);
			_transition.Release (semaphoreName);
		}
	}

	/// <summary>
	/// Lowers IsActive and plays the fly-out sound, holds the semaphore for 1.2 seconds, and
	/// releases it before running the callback.
	/// </summary>
	private IEnumerator Delayed (System.Action act)
	{
		string semaphoreName = "FlyOut" + K10Random.Value;
		_transition.BlockButDoNotIncrease (semaphoreName);
		_animator.SetBool ("IsActive", false);
		_FlyOutSFX.PlaySomeClip (transform, null, 0f);

		yield return new WaitForSeconds (1.2f);

		_transition.Release (semaphoreName);
		act ();
	}

	/// <summary>
	/// A path entered from a given node; length and positions both come from the path view's Bezier
	/// curve, read backwards when the entry node is the path's destination.
	/// </summary>
	public class ShipNodeNodeRoute
	{
		//Calculated using ray.checkArcLength(0.05f)
		private const int BEZIER_PRECISION = 10;
        private WorldNode _initialNode;
        private WorldPath _path;
		
		public ShipNodeNodeRoute (WorldNode initialNode, WorldPath path)
        {
            _initialNode = initialNode;
			_path = path;
		}

		/// <summary>
		/// Approximates arc length by summing 10 chords between evenly spaced curve parameters,
		/// recomputed on every read.
		/// </summary>
		public float Length
		{
			get
			{
                Bezier ray = _path.PathView.Curve;
                Vector3 prev = ray.GetPoint(0f);
                float distance = 0f;
                for (int i = 0; i < BEZIER_PRECISION; i++)
                {
                    Vector3 current = ray.GetPoint((i + 1f) / BEZIER_PRECISION);
                    distance += Vector3.Distance(prev, current);
                    prev = current;
                }

                return distance;
			}
		}

		public WorldNode Destination 
        { 
            get{ 
                // The end opposite the entry node; if the entry node is neither end, the path's
                // destination is returned.
                return _path.Destination == _initialNode ? _path.Origin : _path.Destination; 
            } 
        }

		public Vector3 GetPosition(float traveled)
		{
            float distance = Length;
			// Maps distance to the curve parameter linearly, clamped to 0..1; e.g. 3 of a length
			// of 12 gives 0.25, or 0.75 when entered from the destination end.
			float percentage = Mathf.Clamp01(traveled / distance);

            if (_path.Destination == _initialNode)
                percentage = 1f - percentage;

			Bezier ray = _path.PathView.Curve;
			return ray.GetPoint(percentage);
		}
	}
}
