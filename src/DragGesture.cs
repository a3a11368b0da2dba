/*
 * One press-move-release of the pointer, in screen pixels.
 */
using UnityEngine;

/// <summary>
/// Tracks one drag from its first point. MoveTo raises OnDrag only for a new position; Complete
/// makes a last move, then marks the drag complete and raises OnDragComplete.
/// </summary>
public class DragGesture
{
    private CEventSlot<DragGesture> _onDrag = new CEventSlot<DragGesture>();
    private CEventSlot<DragGesture> _onDragComplete = new CEventSlot<DragGesture>();

    public DragGesture(Vector2 firstPoint)
    {
        FirstPoint = firstPoint;
        LastPoint = firstPoint;
    }

    public Vector2 FirstPoint { get; private set; }

    public Vector2 LastPoint { get; private set; }

    public bool IsComplete { get; private set; }

    public IEventRegister<DragGesture> OnDrag { get { return _onDrag; } }

    public IEventRegister<DragGesture> OnDragComplete { get { return _onDragComplete; } }

    public void MoveTo(Vector2 point)
    {
        // Repeated points and moves after completion are ignored, so OnDrag fires only on real
        // movement.
        if (IsComplete || point == LastPoint)
        {
            return;
        }
        LastPoint = point;
        _onDrag.Trigger(this);
    }

    public void Complete(Vector2 point)
    {
        if (IsComplete)
        {
            return;
        }
        // Moving first means a different final point raises OnDrag before OnDragComplete; a second
        // Complete does nothing.
        MoveTo(point);
        IsComplete = true;
        _onDragComplete.Trigger(this);
    }

    public override string ToString()
    {
        return string.Format("[DragGesture: {0} -> {1}]", FirstPoint, LastPoint);
    }
}
