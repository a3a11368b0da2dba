/*
 * Shows a mana counter bubble above a piece, driven by an EnergyComponent. Init must run before
 * the first Update: it builds the bubble, hooks the details object to the animator and writes the
 * first label. Each Update rewrites the label only when the mana value or the details flag has
 * changed. It also switches the expense display on while casting with the pointer over. A static
 * list of initialised views lets RequestDetail and UnrequestDetail switch every counter to
 * current/maximum text at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class CManaComponentView : MonoBehaviour
{
  private string K_MANA_COUNTER_PATH = "InGamePrefabs/ManaCounter";

  private EnergyComponent m_manaLogic;
  private List<GameObject> m_manaCounters = new List<GameObject>();
  /// <summary>
  /// Starts at -1 so the first UpdateManaCounter writes the label for any non-negative mana value.
  /// </summary>
  private int m_lastValueSetted = -1;
  private Animator _animator;
  private tk2dTextMesh m_manaLabel;
  /// <summary>
  /// Its Requested flag selects the detailed label, and its OnRequest and OnIgnore events switch
  /// the animator's ShowDetails bool.
  /// </summary>
  private ReverseSemaphore _details = new ReverseSemaphore();
  private bool _lastDetails;
  private bool _isInCast;
  private bool _showingExpence;

  /// <summary>
  /// Every view that has run Init; entries whose objects were destroyed compare equal to null under
  /// Unity's rules and are pruned during broadcasts.
  /// </summary>
  private static List<CManaComponentView> _currents = new List<CManaComponentView>();

  public void Init(EnergyComponent logicMana)
  {
    m_manaLogic = logicMana;
    InitManaCounter();
    _currents.Add(this);
  }

  public static void RequestDetail(object obj)
  {
    // Walks backward so that RemoveAt does not shift an unvisited entry into the current index.
    for (int i = _currents.Count - 1; i >= 0; --i)
    {
      if (_currents[i] == null)
      {
        _currents.RemoveAt(i);
      }
      else
      {
        _currents[i]._details.RequestButDoNotIncrease(obj);
      }
    }
  }

  /// <summary>
  /// The same object that was passed to RequestDetail must be passed here to withdraw its request.
  /// </summary>
  public static void UnrequestDetail(object obj)
  {
    for (int i = _currents.Count - 1; i >= 0; --i)
    {
      if (_currents[i] == null)
      {
        _currents.RemoveAt(i);
      }
      else
      {
        _currents[i]._details.RemoveRequest(obj);
      }
    }
  }

  public void SetCastMode()
  {
    _isInCast = true;
  }

  public void RemoveCastMode()
  {
    _isInCast = false;
  }

  private void OnDestroy()
  {
    // Removes itself while it still compares as alive; otherwise it prunes every entry that
    // already reads as destroyed.
    if (this != null)
    {
      _currents.Remove(this);
    }
    else
    {
      for (int i = _currents.Count - 1; i >= 0; --i)
      {
        if (_currents[i] == null)
        {
          _currents.RemoveAt(i);
        }
      }
    }
  }

  private void Update()
  {
    UpdateManaCounter();

    // The expense view shows only in cast mode with the pointer over; the animator is set only
    // when this flag flips.
    bool showExpence = _isInCast && InGameGestureManager.HasMouseOver;
    if (_showingExpence != showExpence)
    {
      _animator.SetBool("ShowExpence", showExpence);
      _showingExpence = showExpence;
    }
  }

  private void InitManaCounter()
  {
    //Creo la burbuja en la posición de la pieza.
    GameObject manaPivot = new GameObject("manaPivot");
    manaPivot.transform.parent = transform;
    // The bubble's offset in the piece's local space.
    manaPivot.transform.localPosition = new Vector3(-0.65f, 0.5f, -0.1f);

    //Instancio la mana counter bubble.
    GameObject manaCounter = Utils.InstantiateFromResources<GameObject>(
      K_MANA_COUNTER_PATH, manaPivot.transform.position, Quaternion.identity
    );

    // Parented after spawning at the pivot's world position, so the bubble keeps that offset and
    // follows the piece.
    manaCounter.transform.parent = manaPivot.transform;
    _animator = manaCounter.GetComponentInChildren<Animator>();
    _details.OnRequest.Register(() =>
    {
      if (_animator != null)
      {
        _animator.SetBool("ShowDetails", true);
      }
    });
    _details.OnIgnore.Register(() =>
    {
      if (_animator != null)
      {
        _animator.SetBool("ShowDetails", false);
      }
    });

    m_manaLabel = manaCounter.GetComponentInChildren<tk2dTextMesh>();
    UpdateManaCounter();
  }

  private void UpdateManaCounter()
  {
    int current = m_manaLogic.Current;
    bool details = _details.Requested;
    // Example: with Current 3 and Maximum 5 the label reads "3/5" when details are requested and
    // "3" otherwise.
    if (m_lastValueSetted != current ||
      _lastDetails != details)
    {
      m_lastValueSetted = current;
      _lastDetails = details;
      m_manaLabel.text = current.ToString() + (details ? "/" + m_manaLogic.Maximum : string.Empty);
      m_manaLabel.Commit();
    }
  }
}
