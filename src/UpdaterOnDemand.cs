/*
 * Updates, once a frame, the objects that asked for it until their Update returns false, through a
 * coroutine that runs only while someone waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpdaterOnDemand : IUpdaterOnDemand
{
    private MonoBehaviour _behaviour;
    /// <summary>
    /// RequestUpdate's Contains check keeps each requester listed once, so a requester that asks
    /// twice is still updated once per frame.
    /// </summary>
    private List<IUpdatableOnDemand> _requesters = new List<IUpdatableOnDemand>();
    /// <summary>
    /// True while the coroutine runs, which keeps a second one from starting; it resets when the
    /// list empties.
    /// </summary>
    private bool _running;

    public UpdaterOnDemand(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
    }

    public void RequestUpdate(IUpdatableOnDemand updateRequester)
    {
        if (!_requesters.Contains(updateRequester))
        {
            _requesters.Add(updateRequester);
        }

        if (!_running && _behaviour != null)
        {
            _running = true;
            _behaviour.StartCoroutine(UpdateRequesters());
        }
    }

    private IEnumerator UpdateRequesters()
    {
        while (_requesters.Count > 0)
        {
            // The coroutine yields before updating, so a requester is never updated in the frame
            // it asked.
            yield return null;
            float delta = Time.deltaTime;
            // Walking backwards lets RemoveAt run without skipping entries; requesters added
            // during an Update go to the end and are first reached next frame.
            for (int i = _requesters.Count - 1; i >= 0; i--)
            {
                if (i < _requesters.Count && !_requesters[i].Update(delta))
                {
                    _requesters.RemoveAt(i);
                }
            }
        }
        // A later RequestUpdate starts a new coroutine.
        _running = false;
    }
}
