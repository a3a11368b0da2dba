/// <summary>
/// Pairs a hero status with a level count; isValid holds only while that count is above zero.
/// </summary>
public class CLevelDependendStatus : IHeroStatusHolder {


	public CLevelDependendStatus(int levelDuration, IHeroStatus status) {
		Status = status;
		Levels = levelDuration;
	}

	public bool isValid {
		get {
			return Levels > 0;
		}
	}

    int Levels { get; set; }

	public IHeroStatus Status { get; private set; }
}
