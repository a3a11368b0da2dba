/*
 * Notified when input asks a dialog to advance a line.
 */
namespace Fungus
{
	/// <summary>
	/// Interface for listening to dialog input events.
	/// </summary>
	public interface IDialogInputListener 
	{
		void OnNextLineEvent();
	}
}
