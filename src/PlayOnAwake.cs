/*
 * Calls PlaySomeClip on the assigned sound during Awake; m_sound must be set.
 */
using UnityEngine;

public class PlayOnAwake : MonoBehaviour
{
	[SerializeField]
	private RandomClipFX m_sound;

	private void Awake()
	{
        m_sound.PlaySomeClip();
	}
}
