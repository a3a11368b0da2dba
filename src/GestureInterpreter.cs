/*
 * Turns the left mouse button into drags and taps. Each gesture is offered to the subscribers, the
 * latest first, until one claims it by returning true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GestureInterpreter : MonoBehaviour
{
    private class GestureEvent<T> : ISubscribableEvent<Func<T, bool>>
    {
        private List<Func<T, bool>> _listeners = new List<Func<T, bool>>();

        public void Subscribe(Func<T, bool> listener)
        {
            _listeners.Add(listener);
        }

        public bool Unsubscribe(Func<T, bool> listener)
        {
            return _listeners.Remove(listener);
        }

        public bool Offer(T gesture)
        {
            // The list is copied so a listener can subscribe or unsubscribe during an offer
            // without breaking the loop.
            Func<T, bool>[] listeners = _listeners.ToArray();
            for (int i = listeners.Length - 1; i >= 0; i--)
            {
                if (listeners[i](gesture))
                {
                    return true;
                }
            }
            return false;
        }
    }

    [SerializeField]
    private float _dragDistance = 10f;
    [SerializeField]
    private float _tapTime = 0.5f;

    private GestureEvent<DragGesture> _dragEvents = new GestureEvent<DragGesture>();
    private GestureEvent<TapGesture> _tapEvents = new GestureEvent<TapGesture>();

    private bool _pressed;
    private Vector2 _pressPoint;
    private float _pressTime;
    private DragGesture _drag;

    public ISubscribableEvent<Func<DragGesture, bool>> DragEvents { get { return _dragEvents; } }

    public ISubscribableEvent<Func<TapGesture, bool>> TapEvents { get { return _tapEvents; } }

    private void Update()
    {
        Vector2 point = Input.mousePosition;

        if (Input.GetMouseButtonDown(0))
        {
            _pressed = true;
            _pressPoint = point;
            // Unscaled time keeps tap timing working while the game's time scale is slowed or
            // zero.
            _pressTime = Time.unscaledTime;
            // A new press drops any drag left over from an earlier press.
            _drag = null;
        }
        else if (_pressed && Input.GetMouseButton(0))
        {
            if (_drag == null)
            {
                // Moving more than _dragDistance screen pixels from the press point turns the
                // press into a drag; shorter moves can still end as a tap.
                if (Vector2.Distance(point, _pressPoint) > _dragDistance)
                {
                    _drag = new DragGesture(_pressPoint);
                    // The drag is offered before its first MoveTo, so the claiming listener sees
                    // it from the press point onward; a drag nobody claims is still moved and
                    // completed.
                    _dragEvents.Offer(_drag);
                    _drag.MoveTo(point);
                }
            }
            else
            {
                _drag.MoveTo(point);
            }
        }

        if (_pressed && Input.GetMouseButtonUp(0))
        {
            if (_drag == null && Vector2.Distance(point, _pressPoint) > _dragDistance)
            {
                // Moved and released within the same frame.
                _drag = new DragGesture(_pressPoint);
                _dragEvents.Offer(_drag);
            }

            if (_drag != null)
            {
                _drag.Complete(point);
            }
            else if (Time.unscaledTime - _pressTime <= _tapTime)
            {
                _tapEvents.Offer(new TapGesture(point));
            }
            // These are reset on every release, so a release with no press seen here is ignored.
            _pressed = false;
            _drag = null;
        }
    }
}
