/// <summary>
/// Holds an int array of lifes; the constructor and the setter store the given array itself without
/// copying it.
/// </summary>
public class PartyLifeData
{
    private int[] m_lifes;

    public PartyLifeData(params int[] lifes)
    {
        m_lifes = lifes;
    }

    public int[] Lifes
    {
        get
        {
            return m_lifes;
        }

        set
        {
            m_lifes = value;
        }
    }
}
