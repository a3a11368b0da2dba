/*
 * Flies a collected drop to where its reward goes (gold counter, fuel gauge, backpack) on a cubic
 * Bezier, and destroys it on arrival.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropCollectAnimation : MonoBehaviour
{
    [SerializeField]
    private float _duration = 0.8f;
    /// <summary>
    /// _approach scales the side vector for the third control point, so the drop comes into the
    /// target from that side.
    /// </summary>
    [SerializeField]
    private float _approach = 0.5f;

    private Transform _target;
    private Vector3 _start;
    private Vector3 _burst;
    private Vector3 _side;
    private float _time;
    private Bezier _path;

    private IEnumerable<Vector3> PathPoints
    {
        get
        {
            // If _target is null when the points are read, the path ends back at the start.
            Vector3 end = _target != null ? _target.position : _start;
            yield return _start;
            yield return _start + _burst;
            yield return end + _side * _approach;
            yield return end;
        }
    }

    public void GoToAndDie(Transform target, Vector3 burst, Vector3 side)
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        _target = target;
        _start = transform.position;
        _burst = burst;
        _side = side;
        _time = 0f;
        _path = new Bezier(PathPoints);
    }

    private void Update()
    {
        // Until GoToAndDie sets a path, the drop stays where it is.
        if (_path == null)
        {
            return;
        }
        _time += Time.deltaTime;
        // _time/_duration runs from 0 to 1 over the flight; 0.4 s into a 0.8 s flight gives 0.5
        // before easing.
        float t = FloatAnimator.EasyInEasyOut(_time / _duration, 0.5f);
        transform.position = _path.GetPoint(t);
        // The drop is placed on the path this frame and destroyed on the same frame that reaches
        // _duration.
        if (_time >= _duration)
        {
            Destroy(gameObject);
        }
    }
}
