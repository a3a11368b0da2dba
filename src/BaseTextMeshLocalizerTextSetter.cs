/*
 * Base for components that translate a text code through RosettaStone.Interpret and write the
 * result into the attached tk2d text mesh, also in edit mode. Subclasses supply TextCode, and
 * Start and each code change call Relocalize.
 */
using UnityEngine;
using GALLAVEL.Localization;

/// <summary>
/// Text mesh localizer text setter.
/// Attached to tk2d text mesh component
/// </summary>
[ExecuteInEditMode]
public abstract class BaseTextMeshLocalizerTextSetter
	: AttachedComponent<tk2dTextMesh>, ILocalizable
{
	public abstract string TextCode { get; set;}

	private string						m_localizedText;

    public void Start()
    {
        Relocalize();
    }

    public void Relocalize()
    {
		string localizedText = RosettaStone.Interpret(TextCode);
		// Writing and committing happen only when the translation differs from the cached one, so
		// repeated calls are cheap.
		if (localizedText != m_localizedText)
		{
			m_localizedText = localizedText;
            if (Attached != null)
            {
                Attached.text = localizedText;
                Attached.Commit();
            }
            else
            {
                // The cache has already been updated here, so the same text will not be retried
                // until it changes.
                Debug.LogError("Cannot find TextMesh");
            }
		}
    }
}
