using System.Collections.Generic;

/// <summary>
/// Esta clase nos permite almacenar valores, y hacer operaciones sobre ellos.
/// Suma de los valores y maximo.
/// </summary>
public abstract class ValueStack<T> : IValueStack<T> where T : System.IComparable
{
	public abstract T Add(T a, T b);
	
	private Dictionary<object, T> _stack = new Dictionary<object, T>();
	
	protected ValueStack(){}
	
	//Añade un valor al stack.
	public void Add(object o, T t)
	{
		_stack[o] = t;
	}
	
	//Elimina el valor del stack.
	public void Remove(object o, T t)
	{
		_stack.Remove(o);
	}
	
	//Devuelve la suma de todos los valores que contiene el stack.
	public T Sum
	{
		get
		{
			T res = default(T);
			
			foreach (KeyValuePair<object, T> kvp in _stack)
			{
				res = Add(res, kvp.Value);
			}
			
			return res;
		}
	}
	
	//Devuelve el valor máximo del stack.
	public T Max
	{
		get
		{
			T res = default(T);
			bool first = true;
			
			foreach (KeyValuePair<object, T> kvp in _stack)
			{
				if(first || res.CompareTo(kvp.Value) < 0)
				{
					res = kvp.Value;
					first = false;
				}
			}
			
			return res;
		}
	}
}
