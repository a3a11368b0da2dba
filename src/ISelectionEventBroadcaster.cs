/// <summary>
/// Two parameterless calls for selection and unselection.
/// </summary>
public interface ISelectionEventBroadcaster
{
    void OnSelection();
	void OnUnselection();
}
