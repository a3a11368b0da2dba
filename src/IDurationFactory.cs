/// <summary>
/// Creates countable durations in game ticks or player moves and exposes time machine controls.
/// </summary>
public interface IDurationFactory {
    ICountableDuration GameTicks(int ticks);
    ICountableDuration PlayerMoves(int moves);

	void TimeMachineFoward();
	void TimeMachineSlow(int times);
}
