/*
 * Drives an attack popup. Start lays a LineRenderer along a Bezier from _snailPos to m_fxPosition,
 * and every frame the code checks whether the Animator has entered or left the Base Layer Attack
 * state. On entry it plays the attack effect after _fxDelay and sets the counter text; on exit it
 * sets the other text. With _reset set, the Reset trigger fires after the effect. m_wasAttacking
 * keeps last frame's state so each change acts only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VulcanPopupContentManager : MonoBehaviour {

	#region Settable Variables

	[SerializeField]
	private Transform m_fxPosition;

    [SerializeField]
    private Renderer _baseDelta;

	[SerializeField]
	private FX m_attackFX;

    [SerializeField]
    private tk2dTextMesh _counter;

    [SerializeField]
    private LineRenderer _attackRay;
    [SerializeField]
    private Transform _snailPos;

    [SerializeField]
    private bool _reset;

    #endregion

    #region Internal Variables

    protected const string K_BASE_LAYER = "Base Layer";

    private bool m_wasAttacking;
	private Animator m_animator;

    private Bezier _curve;

        [SerializeField]
    private int _curvePoints = 10;
	[SerializeField]
    private float _curveHeight = 0.5f;
    [SerializeField]
    private float _fxDelay = 0.25f;

    #endregion

    /// <summary>
    /// Start fills these four points before Curve is first read, because the Bezier is built from
    /// this list on first use.
    /// </summary>
    private List<Vector3> m_points = new List<Vector3>() {
        Vector3.zero,Vector3.zero,Vector3.zero,Vector3.zero
    };

    // Animation States
    private static int s_attackHash = Animator.StringToHash(string.Format("{0}.Attack", K_BASE_LAYER));

    private Bezier Curve {
        get {
            if (_curve == null) {
                _curve = new Bezier(m_points);
            }
            return _curve;
        }
    }

    // Use this for initialization
    void Start () {

        m_animator = GetComponentInChildren<Animator>();

        // Without a ray, Start returns before drawing, but m_animator is already set, so Update
        // still works.
        if (_attackRay == null) {
            return;
        }
        _attackRay.enabled = true;

        CBoard board = Guaranteed<CBoard>.Instance;

        Vector3 initial = _snailPos.position;
        Vector3 destiny = m_fxPosition.position;
        m_points[0] = initial;
        // The second point sits above the midpoint and the third above the target, both raised by
        // _curveHeight, so the line arcs upward and comes down onto m_fxPosition.
        m_points[1] = (destiny + initial) / 2  +   Vector3.up * _curveHeight;
        m_points[2] = destiny + Vector3.up * _curveHeight;
        m_points[3] = destiny;
        // Samples t from 0 to 1 inclusive; with 10 points, t steps by 1/9. _curvePoints must be at
        // least 2 so the divisor is not zero.
        _attackRay.SetVertexCount(_curvePoints);
        for (int i = 0; i < _curvePoints; i++) {
            _attackRay.SetPosition(i, Curve.GetPoint((float)i / (_curvePoints - 1)));
        }

    }

    IEnumerator PlayFX(float delay) {
        yield return new WaitForSeconds(delay);
        // Passes the anchor position, its lossyScale times ten, and one above _baseDelta's sorting
        // order, or 1 when _baseDelta is unassigned.
        m_attackFX.PlayFx(m_fxPosition.position, m_fxPosition.lossyScale * 10, (_baseDelta != null?_baseDelta.sortingOrder:0)+1);
        if (_reset) {
            m_animator.SetTrigger("Reset");
        }
    }
	
	// Update is called once per frame
	void Update () {
        // nameHash is compared with the hash of "Base Layer.Attack", computed once in the static
        // field.
        int hash = m_animator.GetCurrentAnimatorStateInfo(0).nameHash;
        bool isAttacking = hash == s_attackHash;
        // Only the frame where the state changes acts, so a long Attack state starts the delayed
        // effect only once.
        if (isAttacking && !m_wasAttacking) {
            StartCoroutine(PlayFX(_fxDelay));
            if (_counter != null) {
                _counter.SetLocalizedText("<0");
            }
        }
        if (!isAttacking && m_wasAttacking) {
            if (_counter != null) {
                _counter.SetLocalizedText("<1");
            }
        }
        m_wasAttacking = isAttacking;
    }
}
