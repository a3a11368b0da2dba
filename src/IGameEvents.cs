/// <summary>
/// Gameplay notifications for chest opens, enemy kills, timer increases, movements and turns.
/// </summary>
public interface IGameEvents {
    IEventRegister<IPiece> OnChestOpen { get; }
    IEventRegister<IPiece> OnEnemyKilled { get; }
    IEventRegister<float> OnTimerIncrease { get; }
    IEventRegister OnMovementExecuted { get; }
    IEventRegister OnTurnExecuted { get; }
}
