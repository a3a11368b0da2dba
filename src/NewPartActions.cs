/*
 * Serializable groups that pair validator events, invalidator events and actions for a level part.
 * Activation registers each event object with its group, and the group then receives a Trigger
 * call whenever one of them fires. Once every validator has fired, and not all invalidators have,
 * every action starts. Once every invalidator has fired, the started actions stop. NewPartEvents
 * is a component that holds a list of these groups and activates or deactivates them together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class PartActionInstance : ILevelEvent
{
    [SerializeField] private List<NewPartActionData> _actions = new List<NewPartActionData>();
    [SerializeField] private List<NewPartEventData> _validators = new List<NewPartEventData>();
    [SerializeField] private List<NewPartEventData> _invalidators = new List<NewPartEventData>();

    private bool _active;
    private bool _started;

    private List<bool> _startTriggered = new List<bool>();
    private List<bool> _destroyTriggered = new List<bool>();

    public bool Running { get { return _active; } }

    /// <summary>
    /// Returns true if any entry is false; an empty list returns false.
    /// </summary>
    private bool HasFalse(List<bool> bits)
    {
        bool falseTest = false;
        foreach (bool b in bits)
        {
            falseTest = falseTest || !b;
        }
        return falseTest;
    }

    /// <summary>
    /// Because an empty list has no false entry, a group without validators starts as soon as it is
    /// activated.
    /// </summary>
    private bool StartFlags
    {
        get
        {
            return !HasFalse(_startTriggered);
        }
    }

    /// <summary>
    /// At least one invalidator is required, so a group without invalidators is never stopped by
    /// events.
    /// </summary>
    private bool DestroyFlags
    {
        get
        {
            return _destroyTriggered.Count > 0 && !HasFalse(_destroyTriggered);
        }
    }

    /// <summary>
    /// Stops only a started group whose invalidators have all fired, using the actions' normal Stop
    /// rather than Destroy.
    /// </summary>
    private void TryStop()
    {
        if (!_started || !DestroyFlags)
        {
            return;
        }

        _started = false;

        for (int i = 0; i < _actions.Count; ++i)
        {
            _actions[i].Stop();
        }
    }

    /// <summary>
    /// For example, with two validators, the first trigger gives flags {1,0} and nothing happens;
    /// the second gives {1,1} and all actions start.
    /// </summary>
    private void TryStart()
    {
        if (!_active || _started || DestroyFlags || !StartFlags)
        {
            return;
        }

        _started = true;

        for (int i = 0; i < _actions.Count; ++i)
        {
            _actions[i].Start();
        }
    }

    /// <summary>
    /// Pads the flag lists so each flag index matches its event index; the lists only grow. It then
    /// destroys every action immediately and clears all flags.
    /// </summary>
    private void Reset()
    {
        _started = false;

        while (_startTriggered.Count < _validators.Count)
        {
            _startTriggered.Add(false);
        }

        while (_destroyTriggered.Count < _invalidators.Count)
        {
            _destroyTriggered.Add(false);
        }

        for (int i = 0; i < _actions.Count; ++i)
        {
            _actions[i].Destroy();
        }

        for (int i = 0; i < _destroyTriggered.Count; ++i)
        {
            _destroyTriggered[i] = false;
        }
        for (int i = 0; i < _startTriggered.Count; ++i)
        {
            _startTriggered[i] = false;
        }
    }

    /// <summary>
    /// Returns false when the group is already inactive. Events are unregistered before the reset,
    /// so their listeners are expired by the time the actions are destroyed.
    /// </summary>
    public bool Deactivate()
    {
        if (!_active)
        {
            return false;
        }

        _active = false;

        for (int i = 0; i < _validators.Count; ++i)
        {
            _validators[i].Unregister(this);
        }
        for (int i = 0; i < _invalidators.Count; ++i)
        {
            _invalidators[i].Unregister(this);
        }

        Reset();
        return true;
    }

    /// <summary>
    /// Re-activation first fully deactivates the group. The final TryStart starts the actions at
    /// once when there are no validators. Always returns true.
    /// </summary>
    public bool Activate(ILevelPart partData)
    {
        if (_active)
        {
            Deactivate();
        }

        Reset();

        _active = true;

        for (int i = 0; i < _validators.Count; ++i)
        {
            _validators[i].Register(this, partData);
        }
        for (int i = 0; i < _invalidators.Count; ++i)
        {
            _invalidators[i].Register(this, partData);
        }

        TryStart();

        return true;
    }

    public int ActionsCount
    {
        get
        {
            return _actions.Count;
        }
    }

    public NewPartActionData GetAction(int id)
    {
        return _actions[id];
    }

    public int ValidatorsCount
    {
        get
        {
            return _validators.Count;
        }
    }

    public NewPartEventData GetValidator(int id)
    {
        return _validators[id];
    }

    public int InvalidatorsCount
    {
        get
        {
            return _invalidators.Count;
        }
    }

    public NewPartEventData GetInvalidator(int id)
    {
        return _invalidators[id];
    }

    /// <summary>
    /// Events are matched by reference, and every matching index is flagged. Invalidators are
    /// handled before validators, so an event listed in both stops the group first, and TryStart
    /// then refuses because all invalidators have fired.
    /// </summary>
    public void Trigger(IBoardEvent ev)
    {
        while (_startTriggered.Count < _validators.Count)
        {
            _startTriggered.Add(false);
        }

        while (_destroyTriggered.Count < _invalidators.Count)
        {
            _destroyTriggered.Add(false);
        }

        for (int i = 0; i < _invalidators.Count; ++i )
        {
            if (_invalidators[i] == ev)
            {
                _destroyTriggered[i] = true;
                TryStop();
            }
        }

        while (_startTriggered.Count < _validators.Count)
        {
            _startTriggered.Add(false);
        }

        for (int i = 0; i < _validators.Count; ++i)
        {
            if (_validators[i] == ev)
            {
                _startTriggered[i] = true;
                TryStart();
            }
        }
    }

    /// <summary>
    /// Lists validators with their start bits, invalidators with their destroy bits, then the
    /// actions, for example "{ a,  {10} } | { b,  {0} } | { c,  }".
    /// </summary>
    public override string ToString()
    {
        string resString = "{ ";
        
        foreach (NewPartEventData data in _validators)
        {
            resString += data.ToString() + ", ";
        }

        resString += " {";

        foreach (Boolean b in _startTriggered)
        {
            resString += (b ? '1' : '0');
        }

        resString += "} } | { ";

        foreach (NewPartEventData data in _invalidators)
        {
            resString += data.ToString() + ", ";
        }

        resString += " {";

        foreach (Boolean b in _destroyTriggered)
        {
            resString += (b ? '1' : '0');
        }

        resString += "} } | { ";

        foreach (NewPartActionData data in _actions)
        {
            resString += data.ToString() + ", ";
        }

        resString += " }";

        return resString;
    }
}


/// <summary>
/// Component that fans activation and deactivation out to each of its action groups.
/// </summary>
public class NewPartEvents : MonoBehaviour, IGameEventsCollection
{
    [SerializeField] private List<PartActionInstance> _actions = new List<PartActionInstance>();

    public int ActionsCount
    {
        get
        {
            return _actions.Count;
        }
    }

    public PartActionInstance GetAction(int id)
    {
        return _actions[id];
    }

    public void Activate(ILevelPart part)
    {
        for (int i = 0; i < _actions.Count; ++i)
        {
            _actions[i].Activate(part);
        }
    }

    public void Deactivate()
    {
        for (int i = 0; i < _actions.Count; ++i)
        {
            _actions[i].Deactivate();
        }
    }

    /// <summary>
    /// Reflects activation rather than whether any actions have started: true if at least one group
    /// is active.
    /// </summary>
    public bool Running 
    { 
        get 
        { 
            return _actions.FirstOrDefault(e => e.Running) != null; 
        } 
    }
}
