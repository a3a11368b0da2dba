/*
 * Hero skill used on one or more positions, with first and second lists of valid positions.
 */
using System.Collections.Generic;

public interface IVikingSkill
{
    ESkillUseResult TryUse( params PiecePosition[] positions );
    IEventRegister OnUse { get; }
    List<PiecePosition> ValidPositions { get; }
	List<PiecePosition> SecondValidPositions { get; }
    string Name { get; }

	void RemoveFocus();
}
