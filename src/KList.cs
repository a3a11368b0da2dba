/*
 * A List<T> that also implements IRandomAccessCollection<T> and adds no behaviour.
 */
using System.Collections;
using System.Collections.Generic;

public class KList<T> : List<T>, IRandomAccessCollection<T>
{
    public KList() { }

    public KList(IEnumerable<T> elements) : base(elements)
    {

    }
}
