/*
 * Keeps drop visuals in step with the logic board. Each UpdateDropView call advances existing
 * views and turns pending drops that have waited m_dropDelay into DropViewHolder views. It then
 * scans every board piece's drops. A known drop is stacked around its cell and, once it is
 * collected and its view is older than m_popAnimationDelay, flies to a tagged transform and leaves
 * the dictionary; an unseen, uncollected drop is queued as pending. SetBoard must run before
 * UpdateDropView because the board's current match is read on every call, and a static table
 * shared by all holders allows at most one tap advice per cell.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class DropManager
{
    public const float m_dropDelay = 0.6f; //Time until the Drops appears
    public const float m_popAnimationDelay = 0.3f; //Time until a collected Drop pops

    private CBoard m_board;

    /// <summary>
    /// Drops that already have an on-screen view, keyed by the drop object.
    /// </summary>
    private Dictionary<IDrop, DropViewHolder> m_dropViews = new Dictionary<IDrop, DropViewHolder>();
    /// <summary>
    /// Drops seen on the board that are still waiting out m_dropDelay before a view is created.
    /// </summary>
    private List<CDropData> m_dropDataList = new List<CDropData>();

    public void SetBoard(CBoard board)
    {
        m_board = board;
    }

    public void UpdateDropView()
    {
        foreach (DropViewHolder holder in m_dropViews.Values)
        {
            holder.Update();
        }

        // Walks backwards so RemoveAt does not skip the next element.
        for (int i = m_dropDataList.Count - 1; i >= 0; i--)
        {
            CDropData dropData = m_dropDataList[i];
            if (dropData.LifeTime >= m_dropDelay)
            {
                IDrop drop = dropData.Drop;
                PiecePosition pos = dropData.Position;

                // Dictionary.Add throws if the drop already has a view; the scan below queues only
                // drops that have no view and are not already pending.
                m_dropViews.Add(drop, new DropViewHolder(drop, pos, m_board));
                m_dropDataList.RemoveAt(i);
            }
        }

        ILogicBoard currentBoard = m_board.CurrentMatch.Board;

        foreach (IPiece piece in currentBoard)
        {
            List<IDrop> drops = currentBoard.GetDrops(piece.Position);
            for (int i = 0; i < drops.Count; i++)
            {
                IDrop drop = drops[i];

                DropViewHolder holder = null;
                if (m_dropViews.TryGetValue(drop, out holder))
                {
                    // The drop's index among the drops on its cell sets its offset, so views
                    // spread out again as drops are added or removed.
                    holder.UpdateId(i, drops.Count);

                    // A collected drop keeps its view until that view is m_popAnimationDelay
                    // seconds old, so a drop collected right after appearing still shows briefly.
                    if (drop.IsCollected && holder.LifeTime >= m_popAnimationDelay)
                    {
                        holder.Collect(drop.Tag, AngA(drop.Tag), AngB(drop.Tag));
                        m_dropViews.Remove(drop);
                    }
                }
                else if (!drop.IsCollected && !DropAlreadyTaken(drop))
                {                    
                    // Queued at most once, because pending drops are skipped by DropAlreadyTaken;
                    // a drop collected before it got a view is never shown.
                    m_dropDataList.Add(new CDropData(Time.time, drop, piece.Position));
				}
            }
        }
    }
    /// <summary>
    /// Returns 3π/2 for every tag; together with AngB it sets the range of the tilt used in
    /// Collect.
    /// </summary>
    private float AngA(TransformTag.ETransformTag tag){
    	if(tag == TransformTag.ETransformTag.BACKPACK){
    		return Mathf.PI*3f/2f;
    	}
    	return Mathf.PI*3f/2f;
    }

	/// <summary>
	/// π for BACKPACK and 2π otherwise; Collect blends from this angle at ring place 0 toward AngA
	/// as the place approaches 1.
	/// </summary>
	private float AngB(TransformTag.ETransformTag tag){
    	if(tag == TransformTag.ETransformTag.BACKPACK){
    		return Mathf.PI;
    	}

    	return Mathf.PI*2f;
    }

    /// <summary>
    /// Compares by reference against the pending entries.
    /// </summary>
    private bool DropAlreadyTaken(IDrop drop)
    {
        for (int i = m_dropDataList.Count - 1; i >= 0; i--)
        {
            if (m_dropDataList[i].Drop == drop)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Marks every shown and pending drop as collected, then runs one update. Views younger than
    /// m_popAnimationDelay, and pending drops once they get a view, play their collect animation on
    /// later updates while the board still lists them.
    /// </summary>
    public void CollectAllDrops()
    {
        foreach (var holder in m_dropViews)
        {
            holder.Key.Collect();
        }

        for (int i = 0; i < m_dropDataList.Count; i++)
        {
            m_dropDataList[i].Drop.Collect();
        }

        UpdateDropView();
    }

    public void DestroyAllDrops()
    {
        // Destroys the views and advice objects and forgets the shown drops; pending drops stay
        // queued and can still get views later.
        foreach (DropViewHolder holder in m_dropViews.Values)
        {
            holder.Destroy();
        }

        m_dropViews.Clear();
    }

    /// <summary>
    /// Owns one drop's instantiated view and optional advice, and keeps the ring angle and radius
    /// from its last placement for the collect animation.
    /// </summary>
    class DropViewHolder
    {
        const string DROP_PATH = "Drops/";

        private GameObject m_view, m_advice;
        private float m_startTime, m_lifeTime;

        private Vector3 _initialPosition, _desiredPosition, _normal;
        private PiecePosition _piecePosition;
        private float _angle, _radius, _place;

        public DropViewHolder(IDrop drop, PiecePosition pos, CBoard board)
        {
            // Spawns the Drop prefab at the cell's world position, lets its DropView play Spawn if
            // it has one, and sets the SpriteRenderer found by GetComponentInChildren to the
            // drop's icon.
            Vector3 position = board.GetCellPosition(pos);

            m_view = (GameObject)GameObject.Instantiate(
                this.DropView,
                position,
                Quaternion.identity);

            DropView view = m_view.GetComponent<DropView>();
			if (view != null) {
				view.Spawn();
			}

            _piecePosition = pos;
            _initialPosition = position;

            SpriteRenderer renderer = m_view.GetComponentInChildren<SpriteRenderer>();
            renderer.sprite = SpriteIconMananger.GetDrop(drop);

            m_startTime = Time.time;
        }

        /// <summary>
        /// Shared by all holders: the advice object currently shown for each cell.
        /// </summary>
        static Dictionary<PiecePosition, GameObject> _currentAdvices = new Dictionary<PiecePosition, GameObject>();

        public GameObject DropView
        {
            get
            {
                // Loads the prefab from Resources on each read.
                return (GameObject)Resources.Load(DROP_PATH + "Drop");
            }
        }

        public GameObject DropAdvice
        {
            get
            {
                return (GameObject)Resources.Load(DROP_PATH + "TapHere");
            }
        }

        public float LifeTime
        {
            get
            {
                return Time.time - m_startTime;
            }
        }

        private bool HasAdvice
        {
            get
            {
                return m_advice != null;
            }
        }

        public void Destroy()
        {
            GameObject.Destroy(m_view);
            if (HasAdvice)
            {
                GameObject.Destroy(m_advice);
            }
        }

        public void Update()
        {
            // m_lifeTime grows only through these calls, separately from LifeTime, which uses
            // Time.time; once it passes 5 seconds an advice is created.
            m_lifeTime += Time.deltaTime;

            if (m_lifeTime > 5.0f && !HasAdvice)
            {
                CreateAdvice();
            }
        }

        public void UpdateId(int id, int elements)
        {
            _desiredPosition = _initialPosition + CenterOffset(id, elements);

            m_view.transform.position = _desiredPosition;
        }

        /// <summary>
        /// Two to four drops sit evenly on a ring around the cell. Beyond four, the reversed index
        /// is reduced through group sizes 1, 4, 8, 16 and so on until it fits. For 6 drops, id 0
        /// reverses to 5, falls to 4 with max 4, and lands at place 1.0 on a 4-slot ring. Each
        /// later id also steps z by -0.02.
        /// </summary>
        private Vector3 CenterOffset(int id, int elements)
        {
            if (elements <= 1)
            {
                return Vector3.zero;
            }

            float zOffset = -id * 0.02f;

            if (elements > 4)
            {
                int max = 1;
                
                id = ((elements - 1) - id);

                while (id > max)
                {
                    id -= max;
                    max <<= 1;
                    if (max == 2) max <<= 1;
                }

                return DirectCenterOffset(id, max, zOffset);
            }

            return DirectCenterOffset(id, elements, zOffset);
        }

        private Vector3 DirectCenterOffset(int id, int elements, float z)
        {
            if (elements <= 1)
            {
                return Vector3.zero + (Vector3.forward * z);
            }

            // Radius is ln(elements+1)*0.05 and the angle is id/elements of a turn, rotated by 90°
            // for 2 drops and 45° for 4. For 3 drops, id 1 gives a radius of about 0.069 and an
            // angle of 120°, direction (0.87, -0.5). Because z is folded into _normal, the radius
            // scales it as well.
            _radius = Mathf.Log(elements + 1) * 0.05f;
            _place = (float)id / (float)elements;
            _angle = _place * Mathf.PI * 2f;

            if (elements == 2) _angle += Mathf.PI / 2f;
            if (elements == 4) _angle += Mathf.PI / 4f;

            _normal = Vector3.right * Mathf.Sin(_angle) + Vector3.up * Mathf.Cos(_angle) + Vector3.forward * z;

            return _normal * _radius;
        }

        private void CreateAdvice()
        {
            // Skips when this holder already has an advice or a live advice is registered for the
            // same cell; destroyed advice objects compare equal to null and are replaced.
            if (HasAdvice) return;
            GameObject currentAdvice;
            if (_currentAdvices.TryGetValue(_piecePosition, out currentAdvice))
            {
                if (currentAdvice != null)
                {
                    return;
                }
            }

            this.m_advice = (GameObject)GameObject.Instantiate(
                    DropAdvice,
                    _initialPosition,
                    Quaternion.identity);

            _currentAdvices[_piecePosition] = m_advice;
        }

        public void Collect(TransformTag.ETransformTag tag, float angA, float angB)
        {
            // Adds the fly-away animation toward the transform tagged with tag, pushed outward by
            // three times the stored ring offset.
            Transform t = TransformTag.GetTransformTagged(tag);

            var dropCollectView = m_view.AddComponent<DropCollectAnimation>();
            Vector3 dir = Vector3.up;
            dir = _normal * _radius * 3;
            // Tilt angle blended from angB to angA by ring place; for a non-backpack drop at place
            // 0.5 it is 7π/4.
            float a = _place * (angA - angB) + angB;
            Vector3 deviRot = Vector3.up * Mathf.Cos(a) + Vector3.right * Mathf.Sin(a);
            dropCollectView.GoToAndDie(t, dir, deviRot);

            // Making noise!

			var view = m_view.GetComponent<DropView>();
			if (view != null) {
				view.Collect(tag);
			}

            // Reset advice...
            if (HasAdvice)
            {
                // Turns the advice animation off and frees the cell so another holder there can
                // show a new advice; the advice object itself is not destroyed here.
                Animator activeAdvice = m_advice.GetComponentInChildren<Animator>();
                activeAdvice.SetBool("IsActive", false);
                _currentAdvices.Remove(_piecePosition);
            }
        }
    }

    /// <summary>
    /// Pending drop: remembers when and where it was first seen, so UpdateDropView can wait
    /// m_dropDelay before showing it.
    /// </summary>
    class CDropData
    {
        public CDropData(float time, IDrop drop, PiecePosition pos)
        {
            StartTime = time;
            Position = pos;
            Drop = drop;
        }

        private float StartTime { get; set; }
        public PiecePosition Position { get; set; }
        public IDrop Drop { get; set; }

        public float LifeTime
        {
            get
            {
                return Time.time - StartTime;
            }
        }
    }
}
