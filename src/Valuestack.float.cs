/// <summary>
/// Esta clase nos permite almacenar valores, y hacer operaciones sobre ellos.
/// Suma de los valores y maximo.
/// Implementación específica para el squema de floats.
/// </summary>
public class FloatValueStack : ValueStack<float>
{
    public FloatValueStack() : base() // No necesario. Se pone por claridad.
    {
    }
    
	public override float Add(float a, float b)
	{
		return a + b;
	}
}
