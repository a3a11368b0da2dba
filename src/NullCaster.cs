/*
 * Implements ICaster without any effect: every cell of a 10 by 5 grid is a valid first target,
 * there are no second targets, and Use always returns false.
 */
using System.Collections.Generic;

public class NullCaster : ICaster
{
    private List<PiecePosition> m_allPostions;

    public NullCaster()
    {
        m_allPostions = new List<PiecePosition>();
        // Built once: 50 positions, column by column, each column with lanes 0 to 4.
        for (int i = 0; i < 10; i++)
            for (int j = 0; j < 5; j++)
            {
                PiecePosition pos = new PiecePosition(i, j);
                m_allPostions.Add(pos);
            }
    }

    bool ICaster.Use(params PiecePosition[] positions)
    {
        return false;   
    }

    List<PiecePosition> ICaster.ValidPositions
    {
        get
        {
            // Returns the same list instance on each read, so a caller that changes it changes it
            // for every caller.
            return m_allPostions;
        }
    }

    List<PiecePosition> ICaster.SecondValidPositions
    {
        get {
            return new List<PiecePosition>();
        }
    }

    string ICaster.SkillName
    {
        get {
            return "NULL_CASTER";
        }
    }

    public PiecePosition Position {
        get { return PiecePosition.Null; }
    }

    public void RemoveFocus()
    {

    }
}
