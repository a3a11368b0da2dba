/*
 * Drops and XP for a piece, looked up through the balance collection.
 */
using System.Collections.Generic;

public interface IGoldBalance {
    List<IDrop> Drops { get; }
    uint XP { get; }
}

public interface IGoldBalanceCollection {
    IGoldBalance GetBalance(IPiece piece);
}
