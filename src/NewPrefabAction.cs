/*
 * Follows the same lifecycle as BasePrefabAction, but instantiates a directly referenced
 * GameObject instead of loading one by path, and has no subclass hook after starting. Stopping
 * plays tweens backward, clears Animator IsActive bools, kills ActionAnimatorControllers and
 * destroys the copy after the longest of those times.
 */
using UnityEngine;

public class NewPrefabAction : BaseLevelAction {

    private ITransformPositionProvider m_positionProvider;

    private GameObject _gameObjectRef;

    protected GameObject m_instance;

    public NewPrefabAction(GameObject gameObjectRef, ITransformPositionProvider positionProvider) {
        _gameObjectRef = gameObjectRef;
		m_positionProvider = positionProvider;
	}

	protected sealed override void Start() {

        // A null reference leaves m_instance unchanged and spawns nothing.
        GameObject obj = _gameObjectRef;
        if (obj != null) {
            m_instance = (GameObject)UnityEngine.Object.Instantiate(obj);

            if (m_positionProvider != null) {
                PositionCalculator calc = m_instance.AddComponent<PositionCalculator>();
                calc.PositionProvider = m_positionProvider;
            }

            ActionAnimatorController[] anim = m_instance.GetComponentsInChildren<ActionAnimatorController>();

            if (anim.Length > 0) {
                foreach (ActionAnimatorController animCtrl in anim) {
                    animCtrl.Apear();
                }
            }
        }
    }

    /// <summary>
    /// A normal stop uses the same animated teardown as an immediate one.
    /// </summary>
    protected sealed override void Stop() {
        StopImediatly();
    }

    protected sealed override void StopImediatly() {
        if (m_instance == null) {
            return;
        }
        // With no tweens, Animators or controllers, maxTime stays 0 and the copy is destroyed at
        // once. One Animator alone gives a delay of 1 second.
        float maxTime = 0f;

        UITweener[] tw = m_instance.GetComponentsInChildren<UITweener>();
        foreach (UITweener twItem in tw) {
            twItem.Play(false);
            maxTime = Mathf.Max(maxTime, twItem.duration);
        }

        Animator[] anim = m_instance.GetComponentsInChildren<Animator>();
        if (anim.Length > 0) {
            maxTime = Mathf.Max(maxTime, 1f);
            foreach (Animator animCtrl in anim) {
                animCtrl.SetBool("IsActive", false);
            }
        }

        // Each Kill returns that controller's configured exit time, which defaults to 1 second.
        ActionAnimatorController[] animCtrlDums = m_instance.GetComponentsInChildren<ActionAnimatorController>();
        foreach (ActionAnimatorController animCtrlDum in animCtrlDums) {
            maxTime = Mathf.Max(maxTime, animCtrlDum.Kill());
        }

        // A positive delay hands destruction to a DelayedDestroy component.
        if (maxTime > 0.0f) {
            DelayedDestroy dl = m_instance.AddComponent<DelayedDestroy>();
            dl._life = maxTime;
        } else {
            GameObject.Destroy(m_instance);
        }
    }

    /// <summary>
    /// Shows the source object's name and the position provider, using "NULL" for either when it is
    /// missing.
    /// </summary>
    public override string ToString() {
        return string.Format("[{0}:{1}]", _gameObjectRef != null ? _gameObjectRef.name : "NULL", m_positionProvider != null ? m_positionProvider.ToString() : "NULL");
    }
}
