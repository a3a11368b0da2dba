/*
 * Collection that adds read-only indexing and IndexOf lookup.
 */
using System.Collections.Generic;

public interface IRandomAccessCollection<T> : ICollection<T>
{
    T this[int index] { get; }
    int IndexOf(T item);
}
