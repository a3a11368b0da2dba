/// <summary>
/// Listen-only board events around hero clearing, piece destruction, monster explosions and the
/// building of each stage.
/// </summary>
public interface ILogicBoardEvents
{
    IEventRegister<IPiece> BeforeHeroCleared { get; }
    IEventRegister<IPiece> OnHeroCleared { get; }
    IEventRegister<IPiece> OnPieceDestruction { get; }
    IEventRegister<PiecePosition> OnMonsterExplosion { get; }

    IEventRegister<ILevelPart> BeforeBuildStage { get; }
    IEventRegister<ILogicBoard> AfterBuildStage { get; }
}
