/// <summary>
/// Declares a public Progression class with an empty body.
/// </summary>
public class Progression
{
}
