/*
 * Implements ICaster without any effect: it offers each non-empty board cell as a target, has no
 * second targets, and refuses every use.
 */
using System.Collections.Generic;

public class DummyCaster : ICaster
{
    public DummyCaster(ILogicBoard board)
    {
        Board = board;
    }

    private ILogicBoard Board { get; set; }

    public System.Collections.Generic.List<PiecePosition> ValidPositions
    {
        get {
            var ret = new List<PiecePosition>();
            // Rebuilt on each read by walking the board and keeping the position of each piece
            // that is not empty.
            foreach (IPiece pz in Board)
            {
                if (!pz.IsEmpty)
                {
                    ret.Add(pz.Position);
                }
            }
            return ret;
        }
    }

    public PiecePosition Position
    {
        get { return PiecePosition.Null; }
    }

    public System.Collections.Generic.List<PiecePosition> SecondValidPositions
    {
        get { return new System.Collections.Generic.List<PiecePosition>(); }
    }

    public string SkillName
    {
        get { return "DUMMY_CASTER"; }
    }

    public bool Use(params PiecePosition[] positions)
    {
        // Returns false for any input, including none.
        return false;
    }

    public void RemoveFocus()
    {
    }
}
