/*
 * Scope of a flowchart variable; Private comes first, so it is the default value of the enum.
 */
namespace Fungus
{
	/// <summary>
	/// Scope property for global variables.
	/// </summary>
	/// <remarks>
	/// Private scope means the variable is local to the Flowchart object instance.
	/// Public scope means the variable is accessible to all Flowchart objects in the game.
	/// </remarks>
	public enum VariableScope
	{
		Private,
		Public
	};
}
