/*
 * Maps each EMusicTheme, by its integer value, to an IntroloopAudio in a list stored in a
 * ScriptableObject asset under Resources.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicCollection : ScriptableObject
{
	private static MusicCollection _instance;
	[SerializeField]
	private List<IntroloopAudio> _musics = new List<IntroloopAudio>();

	private static void GuaranteeInstance()
	{
		_instance = Resources.Load<MusicCollection>("Data/MusicCollection");
	}

	public static IntroloopAudio GetMusic(EMusicTheme theme)
	{
		GuaranteeInstance();
		int index = (int)theme;
		// Values outside the list, including negative ones, yield null.
		if (index < _instance._musics.Count && index >= 0)
		{
			return _instance._musics[index];
		}
		return null;
    }
}
