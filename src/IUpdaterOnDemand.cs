/// <summary>
/// Accepts objects that ask to be updated through IUpdatableOnDemand.Update.
/// </summary>
public interface IUpdaterOnDemand
{
    void RequestUpdate(IUpdatableOnDemand updateRequester);
}
