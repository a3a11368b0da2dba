/*
 * A looping sound shared by every object that requests it: it plays while at least one requester
 * holds a request.
 */
using System.Collections.Generic;

public class UniqueAudioLoop : AudioLoop
{
    private readonly HashSet<object> _requesters = new HashSet<object>();

    public void Request(object requester)
    {
        _requesters.Add(requester);
        Acquire(null);
    }

    public void Unrequest(object requester)
    {
        if (_requesters.Remove(requester) && _requesters.Count == 0)
        {
            Release();
        }
    }
}
