namespace MarkerMetro.Unity.WinLegacy.Reflection
{
	/// <summary>
	/// Flags for bind binding operations
	/// </summary>
	[System.Flags]
	public enum BindingFlags
	{
		/// <summary>
		/// No flag specified
		/// </summary>
		Default = 0,

		/// <summary>
		/// Search for public bindings
		/// </summary>
		Public = 1,

		/// <summary>
		/// Search for instance bindings
		/// </summary>
		Instance = 2,

		/// <summary>
		/// Search for invocable methods
		/// </summary>
		InvokeMethod = 16,

		/// <summary>
		/// Search for non-public bindings
		/// </summary>
		NonPublic = 4,

		/// <summary>
		/// Search for static bindings
		/// </summary>
		Static = 32,

		/// <summary>
		/// Search for public and non-public hierarchical members
		/// </summary>
		FlattenHierarchy = 64,

		/// <summary>
		/// Search for declared members
		/// </summary>
		DeclaredOnly = 128,
		/// <summary>
		/// Search for members with case insensitive names
		/// </summary>
		IgnoreCase = 8,
	}
}
