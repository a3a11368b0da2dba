/*
 * A command queue: commands are added, ticked and cleared. It enumerates queued commands, lists
 * the sources and targets of upcoming ones, and can run an action after the current turn.
 */
using System.Collections;
using System.Collections.Generic;
using System;


public interface IGameStack : IEnumerable<CCommand> {
    int CommandsQueueCount { get; }
    bool Working { get; }

    bool AddCommand(CCommand command);
    void Clear();
    void Tick();

    List<IPiece> NextCommandsSources { get; }
    List<IPiece> NextCommandsTargets { get; }

    bool ExistsCommandWithSource( IPiece source );

    void ExecuteAfterThisTurn( Action action );

    IStackEvents Events { get; }
}
