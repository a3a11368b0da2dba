public interface IHitInfo {
    int Intensity { get; }

    /// <summary>
    /// 
    /// Determines if the piece will be able to alter the hit information.
    /// Since most pieces are reactive, this information is usefull to not
    /// weaken damage reception all around the game.
    /// 
    /// </summary>
    bool CanReact { get; }

    bool CanHit(IPiece piece);
}
