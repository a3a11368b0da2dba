/// <summary>
/// Holds three integer starting stats, set only by the constructor and readable but not settable
/// from outside.
/// </summary>
public class VikingInitialData
{
    public VikingInitialData( int maxLife, int maxEnergy, int attackPower )
    {
        MaxLife = maxLife;
        MaxEnergy = maxEnergy;
        AttackPower = attackPower;
    }

    public int MaxLife { get; private set; }
    public int MaxEnergy { get; private set; }
    public int AttackPower { get; private set; }
}
