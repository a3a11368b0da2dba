/*
 * Keeps a block count per object, and Free means no object has a count. OnBlock and
 * OnStateChange(false) fire only when the first block arrives while free. OnRelease and
 * OnStateChange(true) fire only when the last count reaches zero. An object blocked twice has to
 * be released twice.
 */
using System.Collections.Generic;

/// <summary>
/// Counts the blocks of each requesting object; it is Free while no object holds a block.
/// </summary>
public class Semaphore : ISemaphore
{
    private Dictionary<object, int> _blocks = new Dictionary<object, int>();

    private CEventSlot _onBlock = new CEventSlot();
    private CEventSlot _onRelease = new CEventSlot();
    private CEventSlot<bool> _onStateChange = new CEventSlot<bool>();

    public bool Free { get { return _blocks.Count == 0; } }

    public IEventRegister OnBlock { get { return _onBlock; } }
    public IEventRegister OnRelease { get { return _onRelease; } }
    public IEventRegister<bool> OnStateChange { get { return _onStateChange; } }

    public void Block(object obj)
    {
        bool wasFree = Free;

        int count;
        // For a new object TryGetValue leaves count at 0, so the first block stores 1.
        _blocks.TryGetValue(obj, out count);
        _blocks[obj] = count + 1;

        if (wasFree)
        {
            _onBlock.Trigger();
            _onStateChange.Trigger(false);
        }
    }

    public void BlockButDoNotIncrease(object obj)
    {
        // An existing count stays as it is, so an object blocked only through this method is freed
        // by a single Release.
        if (!_blocks.ContainsKey(obj))
        {
            Block(obj);
        }
    }

    public void Release(object obj)
    {
        int count;
        if (!_blocks.TryGetValue(obj, out count))
        {
            // Releasing an object that holds no block changes nothing and fires no event.
            return;
        }

        if (count > 1)
        {
            _blocks[obj] = count - 1;
            return;
        }

        _blocks.Remove(obj);

        // Other objects may still hold blocks: with A and B blocked, releasing A removes it but
        // fires nothing.
        if (Free)
        {
            _onRelease.Trigger();
            _onStateChange.Trigger(true);
        }
    }
}
