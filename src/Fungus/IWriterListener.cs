/*
 * Callbacks for text writer input, start with an audio clip, pause, resume, end and each glyph.
 */
using UnityEngine;

namespace Fungus
{
	/// <summary>
	/// Interface for listening to text writer events.
	/// </summary>
	public interface IWriterListener 
	{
		void OnInput();
		void OnStart(AudioClip audioClip);
		void OnPause();
		void OnResume();
		void OnEnd();
		void OnGlyph();
	}
}
