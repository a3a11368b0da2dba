/*
 * Text that can be read, replaced, described and identified by a string ID for localization.
 */
namespace Fungus
{
	/// <summary>
	/// Raw Text element that can be localized.
	/// </summary>
	public interface ILocalizable
	{
		string GetStandardText ();
		void SetStandardText(string standardText);
		string GetDescription();
		string GetStringId();
	}
}
