/// <summary>
/// Lava snail view that adds nothing to the inherited behaviour.
/// </summary>
public class LavaSnailArmored : LavaSnail
{
}
