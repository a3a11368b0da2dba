/*
 * Drives a lava snail's view each frame. The child text mesh shows "<" followed by NextAttack
 * while that value is positive, and "<" alone otherwise. While the logic has a CurrentTarget, a
 * LineRenderer draws an arched ray from the snail's cell to the target cell, sampled from a
 * four-point Bezier curve, and the aim marker is moved onto the target cell. The logic's two tell
 * events and its reset event toggle Animator bools on that marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LavaSnail : MonsterView<LogicBaseLavaSnailPiece>
{
    [SerializeField]
    private tk2dTextMesh m_counter;

	[SerializeField]
	LineRenderer _attackRay;

	/// <summary>
	/// Holds the four control points; InitPieceLogic adds all four, so Update can assign indices 0
	/// to 3.
	/// </summary>
	IList<Vector3> m_points = new List<Vector3>();
    Bezier _curve;

    [SerializeField]
    int _curvePoints = 10;

    [SerializeField]
    float _curveHeight = .5f;

    [SerializeField]
    Animator _aim;

    /// <summary>
    /// Built once, on first use, from m_points.
    /// </summary>
    Bezier Curve
    {
        get
        {
            if(_curve == null)
            {
                _curve = new Bezier(m_points);
            }
            return _curve;
        }
    }

    /// <summary>
    /// The preview loop plays only the attack trigger, once every 1.6 seconds, with no hit
    /// animation.
    /// </summary>
    protected override IEnumerator PieceDemonstration()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
			
            OnAttack();
			
            yield return new WaitForSeconds(0.6f);
        }
    }

    protected override void InitPieceLogic()
    {
        base.InitPieceLogic();
        m_points.Add(Vector3.zero);
        m_points.Add(Vector3.zero);
        m_points.Add(Vector3.zero);
        m_points.Add(Vector3.zero);

        // The first tell turns the marker on without the warning, the second turns the warning on,
        // and reset turns the marker off.
        LogicEnemy.OnTell1.Register(AttackState1);
        LogicEnemy.OnTell2.Register(AttackState2);
        LogicEnemy.OnReset.Register(NeutralState);
    }

    void AttackState1()
    {
        _aim.SetBool("IsActive",true);
        _aim.SetBool("IsWarning",false);
    }

    void AttackState2()
    {
        _aim.SetBool("IsActive",true);
        _aim.SetBool("IsWarning",true);
    }

    void NeutralState()
    {
        _aim.SetBool("IsActive",false);
    }

    protected override void Update()
    {
        base.Update();

        if(LogicEnemy == null)
        {
            Debug.LogWarning("LogicEnemy null at " + this);
            return;
        }

        bool raySpriteEnabled = LogicEnemy.CurrentTarget != null;

        // Falls back to the first tk2dTextMesh among the children when none was assigned.
        if(m_counter == null)
        {
            m_counter = GetComponentInChildren<tk2dTextMesh>();
        }

        if(m_counter != null)
        {
            m_counter.SetLocalizedText("<" + LogicEnemy.NextAttack);
			
            if(LogicEnemy.NextAttack > 0)
            {
                m_counter.SetLocalizedText("<" + LogicEnemy.NextAttack);
            }
            else
            {
                m_counter.SetLocalizedText("<");
            }
        }

        _attackRay.enabled = raySpriteEnabled;

        if(raySpriteEnabled)
        {
            CBoard board = Guaranteed<CBoard>.Instance;
            // The start point sits one unit along negative Z from the snail's cell.
            Vector3 pos = board.GetCellPosition(LogicPiece.Position) + Vector3.back;
            Vector3 targetPos = board.GetCellPosition(LogicEnemy.CurrentTarget);
            _aim.transform.position = targetPos;

            m_points[0] = pos;
            // Example with start (0,0,-1), target (4,0,0) and height 0.5: the control points
            // become (0,0,-1), (2,0.5,-0.5), (4,0.5,0) and (4,0,0).
            m_points[1] = (targetPos + pos) / 2 + Vector3.up * _curveHeight;
            m_points[2] = targetPos + Vector3.up * _curveHeight;
            m_points[3] = targetPos;

            _attackRay.SetVertexCount(_curvePoints);
            for(var i = 0; i < _curvePoints; i++)
            {
                // The parameter runs from 0 to 1 inclusive; with 10 samples it steps by 1/9, so
                // the last vertex lands on the target.
                _attackRay.SetPosition(i, Curve.GetPoint(((float)i / (float)(_curvePoints - 1))));
            }
        }
    }
}
