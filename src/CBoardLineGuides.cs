/*
 * Maps logical board cells (10 columns by 5 lanes) to world positions by interpolating between
 * four corner transforms, adding an upward bow along each lane and a scale that depends on the
 * lane. Lane indices pass through RealY, a remap table that SetPart fills from a level part,
 * before any geometry is computed. CellPosition, GetLaneScale and GetInitialPosition apply that
 * remap themselves, while RealCellPosition expects a lane that is already remapped. It also owns
 * one FlagSemaphore per end arrow that drives that arrow's animator, and it rescales registered
 * piece views in Update when the scale settings change.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBoardLineGuides : MonoBehaviour, IBoardGuideLines {
	const int K_WIDTH = 10;
	const int K_HEIGHT = 5;

    public Transform m_topLeftPosition;
    public Transform m_topRightPosition;
    public Transform m_bottomLeftPosition;
    public Transform m_bottomRightPosition;

    public List<Animator> m_endArrows;

    #region Player Proceed Semaphore
    /// <summary>
    /// One semaphore per entry in m_endArrows, in the same order, so the id given to
    /// AddExitSemaphore and RemoveExitSemaphore is an arrow index.
    /// </summary>
    private List<FlagSemaphore> m_endPulseSemaphore = new List<FlagSemaphore>();

	#endregion

    /// <summary>
    /// Lane remap table filled by SetPart: the index is the logical lane and the value is the lane
    /// used for geometry; it is empty until SetPart runs.
    /// </summary>
    List<int> _yFunc = new List<int>();

	//Heigth
    public float m_heightDecayFactor = 0.1f; 

	/// <summary>
	/// Last seen decay factor, and with m_lastScaleBase the values Update compares against to
	/// detect changes to the scale settings.
	/// </summary>
	float m_lastScaleDecayFactor = 0.1f;
    
    public float m_firstLaneAngle = Mathf.PI/10f;
    public float m_endLaneAngle = Mathf.PI/8;
    public float    _angleDeacyPower = 0.5f;

    public int      _currentHeight = 5;

    //Scale
    public float m_scaleBase = 0.2f;
    public float m_scaleDecayFactor = 0.1f;

	float m_lastScaleBase = 0.1f;

	List<PieceView> m_transformsToScale = new List<PieceView>();

	public bool m_testMode = true;

	public Transform Transform {
		get {
			return transform;
		}
	}

    void Start()
    {
        for (int i=0; i < m_endArrows.Count; i++)
        {
            // Each arrow's animator is captured per iteration, so a semaphore's state change sets
            // the named bool only on its own arrow.
            Animator anim = m_endArrows[i];
            FlagSemaphore semaphore = new FlagSemaphore();
            semaphore.OnChangeState.Register((boolName, active) =>
            {
                anim.SetBool(boolName, active);
            });
            m_endPulseSemaphore.Add(semaphore);
        }
    }

    public void AddExitSemaphore(int id, string boolName, System.Object requester)
    {
        // Ids outside the arrow list are ignored rather than throwing.
        if (id >= 0 && id < m_endPulseSemaphore.Count)
        {
            m_endPulseSemaphore[id].Lock(boolName, requester);
        }
    }

    public void RemoveExitSemaphore(int id, string boolName, System.Object requester)
    {
        if (id >= 0 && id < m_endPulseSemaphore.Count)
        {
            m_endPulseSemaphore[id].Release(boolName, requester);
        }
    }
#region InitialPositions

    /// <summary>
    /// The lane angle is eased from m_firstLaneAngle toward m_endLaneAngle by
    /// (lane/4)^_angleDeacyPower and then divided by 5. alpha then sweeps from -angle/2 at x=0 to
    /// +angle/2 at x=9, so cos(alpha) - cos(angle/2) is zero at both end columns and largest at
    /// x=4.5. Sign(angle) turns the bow downward for negative angles.
    /// </summary>
    float GetYDeviation(float x, int lane) {
		const float PiecesOnLane = 4f, Pieces = K_WIDTH - 1; 

		var angle = Mathf.Lerp(m_firstLaneAngle, m_endLaneAngle, Mathf.Pow(lane/PiecesOnLane, _angleDeacyPower));

		angle = angle/(PiecesOnLane+1);
		var alpha = (x/Pieces - 0.5f)*angle;
		return Mathf.Sign(angle)*(Mathf.Cos(alpha) - Mathf.Cos(angle/2)); 
	}

	public Vector3 GetInitialPosition(int lane) {
        // GetLaneScale receives the raw lane because it remaps internally; remapping before this
        // call would apply RealY twice.
        var laneScale = GetLaneScale(lane);
        lane = RealY(lane);

		var camera = Camera.main;

		// World x of the main camera's left edge, from orthographicSize times aspect, moved left
		// by half the lane scale so the piece starts just outside the view.
		var x = camera.transform.position.x - camera.orthographicSize * camera.aspect - laneScale/2;

		// A NaN x falls back to -2 so the returned position stays finite.
		if (float.IsNaN(x)) x = -2;

		var pieceOnCenterlane = K_HEIGHT-1f;

		var topDiff = m_topLeftPosition.position - m_bottomLeftPosition.position;
		var bottomDiff = m_topRightPosition.position - m_bottomRightPosition.position;

		// Height fraction (lane/4)^m_heightDecayFactor: lane 0 gives 0 (bottom corners) and lane 4
		// gives 1 (top corners); with decay 0.1, lane 2 gives about 0.93.
		var h = Mathf.Pow(lane/pieceOnCenterlane, m_heightDecayFactor);

		var leftSide = m_bottomLeftPosition.position + h*topDiff;
		var rightSide = m_bottomRightPosition.position + h*bottomDiff;

		var pieces = K_WIDTH-1f;

		var diff = (rightSide - leftSide)/pieces;

		//Point Where we touch the screen
		// x = hG

		var G = (x-leftSide.x)/diff.x;

		// G is the fractional column at which the lane reaches x, found by dividing x's distance
		// from the left side by one column step. It can be negative, and it is passed to
		// GetYDeviation so that the start point lies on the bowed lane.
		return leftSide + new Vector3(G*diff.x, G*diff.y + GetYDeviation(G, lane), G*diff.z);
	}
#endregion

    /// <summary>
    /// Copies the part's remap for lanes 0 to 4 into _yFunc, growing the table on first use and
    /// overwriting its entries afterwards; a null part leaves the table unchanged.
    /// </summary>
    public void SetPart(ILevelPart part)
    {
        if (part == null) return;

        for (int i = 0; i < K_HEIGHT; i++)
        {
            int y = part.realY(i);
            if (_yFunc.Count <= i)
            {
                _yFunc.Add(y);
            }
            else
            {
                _yFunc[i] = y;
            }
        }
    }
    /// <summary>
    /// Returns the mapped lane when y is inside the table and y itself otherwise, so before SetPart
    /// every lane maps to itself.
    /// </summary>
    public int RealY(int y)
    {
        if (_yFunc.Count > y && y >= 0)
        {
            return _yFunc[y];
        }
        return y;
    }

    public void SetHeight(int h)
    {
        _currentHeight = h;
    }
	/// <summary>
	/// Same corner interpolation as GetInitialPosition, but at integer column x; column 0 lies on
	/// the left edge line and column 9 on the right one.
	/// </summary>
	public Vector3 RealCellPosition(int x, int y){

		var pieceOnCenterlane = K_HEIGHT-1f;

        var topDiff = m_topLeftPosition.position - m_bottomLeftPosition.position;
        var bottomDiff = m_topRightPosition.position - m_bottomRightPosition.position;

		var h = Mathf.Pow(y/pieceOnCenterlane, m_heightDecayFactor);

        var leftSide =  m_bottomLeftPosition.position + h*topDiff;
        var rightSide =  m_bottomRightPosition.position + h*bottomDiff;

		var pieces = K_WIDTH-1f;

		var diff = (rightSide - leftSide)/pieces;

        return leftSide + new Vector3(x*diff.x, x*diff.y + GetYDeviation(x, y), x*diff.z);

	}

	public Vector3 CellPosition(PiecePosition pos){ 
		var y = RealY(pos.Y);
		return this.RealCellPosition(pos.X, y);
	}

	//Only for debug purposes
	private void DrawPointRepresentation(PiecePosition position) {
		Gizmos.DrawWireSphere(CellPosition(position), 0.5f*GetLaneScale(position.Y));
	}

	public float GetLaneScale(int lane){
        lane = RealY(lane);
		// Scale shrinks with the remapped lane: base * ((5 - lane)/5)^decay *
		// lossyScale.magnitude. With base 0.2 and decay 0.1, lane 0 gives 0.2 and lane 4 about
		// 0.17 times the magnitude.
		return m_scaleBase*Mathf.Pow((K_HEIGHT - lane)/(float) K_HEIGHT, m_scaleDecayFactor)*transform.lossyScale.magnitude;
	}

	public void SetLaneScale(PieceView p){
		// Only registers the view; its scale is set in Update the next time m_scaleBase or
		// m_scaleDecayFactor differs from the last seen value.
		m_transformsToScale.Add(p);
	}

	//Only for debug purposes
	private void DrawLineRepresentation(Vector3 from, Vector3 to) {
	
		Gizmos.DrawRay(from, to - from);
	}

	void Update () {



		// With the field defaults, m_lastScaleBase (0.1) differs from m_scaleBase (0.2), so the
		// first Update rescales.
		if (m_lastScaleDecayFactor != m_scaleDecayFactor || m_lastScaleBase != m_scaleBase) {
			m_lastScaleDecayFactor = m_scaleDecayFactor;
			m_lastScaleBase = m_scaleBase;

			// Destroyed views compare equal to null in Unity and are dropped before their
			// transforms are touched.
			m_transformsToScale.RemoveAll((p)=> p == null);

			foreach (var piece in m_transformsToScale) {

				// Passes the piece's logical lane, which GetLaneScale remaps itself.
				piece.transform.localScale = Vector3.one * GetLaneScale(piece.LogicPiece.Position.Y);

			}

		}
	}
}
