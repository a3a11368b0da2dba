/*
 * Comparable values added and removed per owner, exposing their sum and maximum.
 */
using System;

public interface IValueStack<T>
where T : IComparable
{
	void Add(object o, T t);
	void Remove(object o, T t);

	T Sum{ get; }
	T Max { get; }
}
