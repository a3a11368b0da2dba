/*
 * Lets the user drag this object when the drag's first point hits its collider, and springs the
 * object back to its local origin after release. OnEnable subscribes OnDrag to the gesture
 * interpreter. A hit claims the gesture, registers move and complete callbacks, and raises the
 * sprite's sorting order for the drag. On completion, OnMagnetDrop receives the drop point and a
 * release callback; the object counts as held until that callback runs. After release, Update
 * accelerates it back toward local zero.
 */
using System;
using UnityEngine;

/// <summary>
/// Must be on the same game object as a 'static' collider
/// 
/// Handles dragging and dropping, attach your behaviours in the delegates
/// </summary>
public class DragMagnet : MonoBehaviour
{
    [SerializeField] private Collider m_collider;
    [SerializeField] private float m_acceleration = 5.0f;
    [SerializeField] private float m_distanceAccelerationFactor = 15.0f;
    private float _velocity;
    private bool _onDrag;
    
    public Action<Vector2, Action> OnMagnetDrop
    {
        private get;
        set;
    }
 
    public bool IsDragging { get { return _onDrag; } }


    void Awake()
    {
        // The default drop handler releases at once, so the object springs back right after any
        // drop.
        OnMagnetDrop = (vec, rel) => rel();
    }


    /// <summary>
    /// Returns true to claim the gesture. It returns false when the component is disabled, a drag
    /// is already held, or the ray hits nothing or another collider first.
    /// </summary>
    bool OnDrag(DragGesture drag)
    {
        if (!enabled || _onDrag)
        {
            return false;
        }
        Camera camera = Camera.main;
        Vector2 pos = drag.FirstPoint;
        Ray ray = camera.ScreenPointToRay(pos);
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        RaycastHit info;

        if (Physics.Raycast(ray, out info)
            && info.collider == m_collider )
        {
            if (sprite != null)
            {
                sprite.sortingOrder++;
            }
            _onDrag = true;
            Vector2 last = drag.FirstPoint;
            drag.OnDrag.Register(d =>
                                 {

                                     if (!_onDrag)
                                     {
                                         return;
                                     }
                                     // The screen delta is divided by screen height and doubled: a
                                     // 540-pixel move on a 1080-pixel-high screen moves the object
                                     // by 1 world unit.
                                     Vector2 dif = (d.LastPoint - last)/(float) Screen.height;
                                     Vector3 tp = transform.position;
                                     tp.x += dif.x*2f;
                                     tp.y += dif.y*2f;

                                     transform.position = tp;
                                     // Storing the last point makes each event apply only the
                                     // movement since the previous one.
                                     last = d.LastPoint;
                                 });
            drag.OnDragComplete.Register(d =>
                                         {
                                             if (!_onDrag)
                                             {
                                                 if (sprite != null)
                                                 {
                                                     sprite.sortingOrder--;
                                                 }
                                                 return;
                                             }
                                             pos = d.LastPoint;
                                             pos.y = pos.y ;
                                             
                                             
                                                 // _onDrag stays true until the handler calls the
                                                 // release action, so new drags are refused and
                                                 // Update does not pull the object back in the
                                                 // meantime.
                                                 OnMagnetDrop(pos, () =>
                                                             {
                                                                 _onDrag = false;
                                                             });



                                             // The sorting order is restored as soon as the
                                             // handler returns, even if the release comes later.
                                             if (sprite != null)
                                             {
                                                 sprite.sortingOrder--;
                                             }
                                         });
            return true;
        }

        return false;
    }

    void OnEnable()
    {
        GestureInterpreter gestureInterpreter = Guaranteed<GestureInterpreter>.Instance;
        gestureInterpreter.DragEvents.Subscribe(OnDrag);
    }

    void OnDisable()
    {
        // When no interpreter instance is found, the unsubscribe is skipped.
        GestureInterpreter gestureInterpreter = Singleton<GestureInterpreter>.Instance;
        if (gestureInterpreter != null)
        {
            gestureInterpreter.DragEvents.Unsubscribe(OnDrag);
        }
        // Clears the held state so the object springs back once it is enabled again.
        if (_onDrag)
        {
            _onDrag = false;
        }
    }

    void Update()
    {

        if (_onDrag)
        {
            // Velocity is zeroed while held, so every spring-back starts from rest.
            _velocity = 0;
            return;
        }

        Vector3 offset = transform.localPosition ;
        float delta = _velocity * Time.deltaTime;
        float dist = offset.magnitude;

        // Steps toward the origin while the step is shorter than the remaining distance, then
        // snaps to zero. Speed grows by acceleration plus a distance term: at distance 1 and a
        // 0.02 s frame, it gains 5 × 0.02 + 15 × 1 × 0.02 = 0.4.
        if (delta < dist)
        {
                    
            Vector3 inverse = -offset;
            Vector3 dir = inverse.normalized;

            Vector3 deltaDir = dir * delta;

            transform.localPosition += deltaDir;
            _velocity += m_acceleration * Time.deltaTime + m_distanceAccelerationFactor*dist*Time.deltaTime;

        }
        else
        {
            Reset();
        }
    }

    public void Reset()
    {
        transform.localPosition = Vector3.zero;
        _velocity = 0f;
    }


}
