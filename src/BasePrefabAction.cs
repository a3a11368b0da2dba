/*
 * Loads a prefab from Resources by a path the subclass supplies and instantiates it. When a
 * position provider is given, it attaches a PositionCalculator fed by that provider. It then calls
 * Apear on every ActionAnimatorController in the hierarchy and finally the subclass hook
 * SpecificStart. Normal and immediate stops share one teardown: tweens play backward, Animator
 * IsActive bools are cleared, the controllers are killed, and the instance is destroyed once the
 * longest of those times has passed.
 */
using System;
using UnityEngine;

public abstract class BasePrefabAction : BaseLevelAction
{
    private ITransformPositionProvider m_positionProvider;

    protected GameObject m_instance;

    public BasePrefabAction(ITransformPositionProvider positionProvider)
    {
        m_positionProvider = positionProvider;
    }

    protected abstract string PrefabPath { get;  }

    protected sealed override void Start()
    {
        UnityEngine.Object obj = Resources.Load(PrefabPath);
        // If the load returns null, nothing is instantiated, m_instance keeps its previous value
        // and SpecificStart is not called.
        if (obj != null)
        {
            m_instance = (GameObject)UnityEngine.Object.Instantiate(obj);

            if (m_positionProvider != null)
            {
                PositionCalculator calc = m_instance.AddComponent<PositionCalculator>();
                calc.PositionProvider = m_positionProvider;
            }

            ActionAnimatorController[] anim = m_instance.GetComponentsInChildren<ActionAnimatorController>();
            if (anim.Length > 0)
            {
                foreach (ActionAnimatorController animCtrl in anim)
                {
                    animCtrl.Apear();
                }
            }

            // The hook runs only after the instance exists, is positioned and has had its appear
            // animations triggered.
            SpecificStart();
        }
    }

    protected abstract void SpecificStart();

    /// <summary>
    /// A normal stop uses the same animated teardown as an immediate one.
    /// </summary>
    protected sealed override void Stop()
    {
        StopImediatly();
    }

    protected sealed override void StopImediatly()
    {
        if (m_instance == null)
        {
            return;
        }
        // maxTime becomes the delay before destruction. For example, tweens of 0.5 and 0.8
        // seconds, one Animator (1 second) and a Kill returning 1.5 give a delay of 1.5.
        float maxTime = 0f;

        UITweener[] tw = m_instance.GetComponentsInChildren<UITweener>();
        foreach (UITweener twItem in tw)
        {
            twItem.Play(false);
            maxTime = Mathf.Max(maxTime, twItem.duration);
        }

        Animator[] anim = m_instance.GetComponentsInChildren<Animator>();
        if (anim.Length > 0)
        {
            // The presence of any Animator guarantees at least one second for its exit state.
            maxTime = Mathf.Max(maxTime, 1f);
            foreach (Animator animCtrl in anim)
            {
                animCtrl.SetBool("IsActive", false);
            }
        }

        ActionAnimatorController[] animCtrlDums = m_instance.GetComponentsInChildren<ActionAnimatorController>();
        foreach (ActionAnimatorController animCtrlDum in animCtrlDums)
        {
            maxTime = Mathf.Max(maxTime, animCtrlDum.Kill());
        }

        // A positive delay hands destruction to a DelayedDestroy component. With nothing to
        // animate, the instance is destroyed immediately.
        if (maxTime > 0.0f)
        {
            DelayedDestroy dl = m_instance.AddComponent<DelayedDestroy>();
            dl._life = maxTime;
        }
        else
        {
            GameObject.Destroy(m_instance);
        }
    }

    public override string ToString()
    {
        return string.Format("[{0}]", m_positionProvider != null ? m_positionProvider.ToString() : "Null");
    }
}
