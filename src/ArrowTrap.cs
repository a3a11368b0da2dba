/*
 * Animates an arrow trap on the board. It shows the one child view that matches the logic piece's
 * direction. When that direction changes, it swaps the view and plays an effect. It also runs a
 * blink loop that reschedules itself. InitPieceLogic and PieceDemonstration both set the first
 * view and start the loop: DelayBlink queues Blink, and Blink plays the blink trigger and sound,
 * then queues the next blink.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowTrap : PieceView<LogicArrowTrapPiece>
{
  [SerializeField]
  private Animator m_blinkAnimator;
  [SerializeField]
  private GameObject[] m_views;
  [SerializeField]
  private OverlapToleranceRandomClipFX _blinkSFX;
  [SerializeField]
  private StackFX m_onDirectionChange;

  /// <summary>
  /// Direction currently on screen; Update compares it with the logic piece every frame to detect a
  /// turn.
  /// </summary>
  private EDirection m_lastDirection;
  /// <summary>
  /// Each blink delay is drawn between these two values in seconds, so with 5 and 10 a blink comes
  /// every 5 to 10 seconds.
  /// </summary>
  public float m_minBlinkDelay = 5;
  public float m_maxBlinkDelay = 10;

  protected override void InitPieceLogic()
  {
    UpdateView(SpecificLogicPiece.Direction);
    DelayBlink();
  }

  protected override IEnumerator PieceDemonstration()
  {
    UpdateView(EDirection.WEST);
    DelayBlink();

    yield return null;
  }

  private void BlinkAnim()
  {
    m_blinkAnimator.SetTrigger("Blink");
  }

  private void UpdateView(EDirection dir)
  {
    m_lastDirection = dir;

    // show only the sprite of the current direction
    for (int i = 0; i < m_views.Length; i++)
    {
      // Views are indexed by the integer value of EDirection, so the array must be ordered to
      // match the enum.
      m_views[i].SetActive(i == (int)m_lastDirection);

      if (i == (int)m_lastDirection)
      {
        // The inherited Animator is pointed at the active view's animator so later animation
        // drives the sprite being shown.
        Animator = m_views[i].GetComponentInChildren<Animator>(true);
      }
    }
  }

  void Blink()
  {
    BlinkAnim();

    if (_blinkSFX != null)
    {
      _blinkSFX.PlayUnrepeated(transform.position, null, 0f);
    }

    // Rescheduling here keeps the loop alive; without it the trap would blink only once.
    DelayBlink();
  }

  void DelayBlink()
  {
    float delay = Random.Range(m_minBlinkDelay, m_maxBlinkDelay);
    Invoke("Blink", delay);
  }

  protected override void Update()
  {
    base.Update();
    if (m_lastDirection != SpecificLogicPiece.Direction)
    {
      UpdateView(SpecificLogicPiece.Direction);
      m_onDirectionChange.PlayFx(transform.position);
    }
  }
}
