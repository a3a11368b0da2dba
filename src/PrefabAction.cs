using System;

/// <summary>
/// Action using to spawn prefabs
/// </summary>
public sealed class PrefabAction : BasePrefabAction
{
	private string m_prefabPath;

	/// <summary>
	/// Initializes a new instance of the <see cref="PrefabAction"/> class with a given prefab path.
	/// </summary>
	/// <param name="prefabPath">The prefab path.</param>
	/// <param name="positionProvider">The position provider.</param>
	public PrefabAction(string prefabPath, ITransformPositionProvider positionProvider)
		: base(positionProvider)
	{
		m_prefabPath = prefabPath;
	}

	/// <summary>
	/// Gets the prefab path as subclass. 
	/// The instance method then will be set to the specified location.
	/// </summary>
	protected override string PrefabPath
	{
		get { return m_prefabPath; }
	}

	/// <summary>
	/// Subclass performance to be excecuted after instance is registred.
	/// </summary>
	protected override void SpecificStart()
	{

	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public override string ToString()
	{
		return string.Format("[Prefab:{0},{1}]", m_prefabPath, base.ToString());
	}

}
