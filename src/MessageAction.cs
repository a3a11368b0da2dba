using System;

/// <summary>
/// Action class for messages
/// </summary>
public sealed class MessageAction : BasePrefabAction
{
	private string m_message;

	/// <summary>
	/// Initializes a new instance of the <see cref="MessageAction"/> class with a text message.
	/// </summary>
	/// <param name="message">The message text.</param>
	/// <param name="positionProvider">The position provider.</param>
	public MessageAction(string message, ITransformPositionProvider positionProvider)
		: base(positionProvider)
	{
		m_message = message;
	}

	/// <summary>
	/// Gets the prefab path as subclass. 
	/// The instance method then will be set to the specified location.
	/// </summary>
	protected override string PrefabPath
	{
		get { return "GUI/HelpMessage"; }
	}

	/// <summary>
	/// Subclass performance to be excecuted after instance is registred.
	/// </summary>
	protected override void SpecificStart()
	{
		tk2dTextMesh text = m_instance.GetComponentInChildren<tk2dTextMesh>();
		text.SetLocalizedText(m_message);
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents this instance.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents this instance.
	/// </returns>
	public override string ToString()
	{
		return string.Format("[Message:{0},{1}]", m_message, base.ToString());
	}
}
