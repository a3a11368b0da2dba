/// <summary>
/// Pairs a hero status with an action count; isValid holds only while that count is above zero.
/// </summary>
public class CActionDependendStatus : IHeroStatusHolder {


	public CActionDependendStatus(int actionDuaration, IHeroStatus status, CVikingPieceView hero) {
		Status = status;
		Actions = actionDuaration;
	}

	public bool isValid {
		get {
			return Actions > 0;
		}
	}

    int Actions { get; set; }

	public IHeroStatus Status { get; private set; }
}
