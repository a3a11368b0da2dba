/*
 * A prepared skill use: its source position, first and second sets of valid targets, a skill name,
 * and Use taking the chosen positions.
 */
using System.Collections.Generic;

public interface ICaster {
    PiecePosition Position { get; }
    List<PiecePosition> ValidPositions { get; }
    List<PiecePosition> SecondValidPositions { get; }
    string SkillName { get; }

    bool Use(params PiecePosition[] positions);
    void RemoveFocus();
}
