/*
 * Shared view for monster pieces, typed to one enemy logic class. On logic init it randomizes the
 * Animator's Cycle and Speed floats so monsters do not animate in step. It then starts a coroutine
 * that waits until the piece exists, its cell has no fog and layer 0 sits in the Base Layer Idle
 * state; only then does it add and initialise a life bar component. The default preview loops a
 * hit trigger followed by an attack trigger.
 */
using UnityEngine;
using System.Collections;

public abstract class MonsterView<T> : MonsterView where T : CLogicEnemy
{
    protected const string K_BASE_LAYER = "Base Layer";
    const string K_HIT_TAKEN_TRIGGER = "TakeHit";
    const string K_ATTACK_TRIGGER = "Attack";
    /// <summary>
    /// Compared with the full path hash of layer 0's current state, so the life bar waits for Base
    /// Layer.Idle.
    /// </summary>
    static int s_idleHash = Animator.StringToHash(string.Format("{0}.{1}", K_BASE_LAYER, "Idle"));
    
    CMonsterLifeComponentView m_lifeComponentView;
    
    public T LogicEnemy
    {
        get { return LogicPiece as T; }
    }
    
    protected virtual bool CanShowCreateLifeBar
    {
        get
        {
            return
                LogicPiece != null &&
                !FogLogic.Has(LogicPiece.Position) &&
                Animator.GetCurrentAnimatorStateInfo(0).fullPathHash == s_idleHash;
        }
    }
    
    protected override void InitPieceLogic()
    {
        //Seteamos valores random para que no se muevan todos igual.
        if (this != null && Animator)
        {
            Animator.SetFloat("Cycle", K10Random.Value);
        }
        if (this != null && Animator)
        {
            // Speed is Value times 0.1 plus 0.95, so a value of 0.5 gives 1.0.
            Animator.SetFloat("Speed", K10Random.Value * 0.1f + 0.95f);
        }
        StartCoroutine(WaitToCreateLifeComponentView());
    }

    protected override IEnumerator PieceDemonstration()
    {
        while(true)
        {
            yield return new WaitForSeconds(1.0f);
            OnHit();
            yield return new WaitForSeconds(0.3f);
            OnAttack();
            yield return new WaitForSeconds(0.6f);
        }
    }

    protected void OnHit()
    {
        if (this != null && Animator) Animator.SetTrigger(K_HIT_TAKEN_TRIGGER);
    }
    
    protected void OnAttack()
    {
        if (this != null && Animator) Animator.SetTrigger(K_ATTACK_TRIGGER);
    }
    
    /// <summary>
    /// Polls once per frame and binds the new life bar to LogicPiece.Life only after the wait ends.
    /// </summary>
    IEnumerator WaitToCreateLifeComponentView()
    {
        while(!CanShowCreateLifeBar)
        {
            yield return null;
        }
        
        m_lifeComponentView = gameObject.AddComponent<CMonsterLifeComponentView>();
        m_lifeComponentView.Init(LogicPiece.Life);
    }
}

/// <summary>
/// Usada en RenderLogicBuilder para hacer la unión de vistas y lógicas.
/// </summary>
public abstract class MonsterView : PieceView<CLogicEnemy>
{
}
