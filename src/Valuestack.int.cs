/// <summary>
/// Esta clase nos permite almacenar valores, y hacer operaciones sobre ellos.
/// Suma de los valores y maximo.
/// Implementación específica para el squema de enteros.
/// </summary>
public class IntValueStack : ValueStack<int>
{
    public IntValueStack() : base() // No necesario. Se pone por claridad.
    {
    }
    
	public override int Add(int a, int b)
	{
		return a + b;
	}
}
