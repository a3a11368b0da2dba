using UnityEngine;

/// <summary>
/// Defines an interface for SFX positional audio sources that can be updated to track a target.
/// </summary>
public interface ILoopSFX
{
	/// <summary>
	/// Initialize the specified player configuration and target anchor.
	/// </summary>
	/// <param name="config">Configuration.</param>
	/// <param name="anchor">Target anchor.</param>
	void Init(AudioSourceConfiguration config, Transform anchor);

	/// <summary>
	/// Sets the source position.
	/// </summary>
	/// <param name="position">Position.</param>
	void SetPosition(Vector3 position);

	/// <summary>
	/// Finish with specified fade out duration.
	/// </summary>
	/// <param name="fadeOut">Fade out.</param>
	void Finish(float fadeOut);

	/// <summary>
	/// Finish in an estimated fade out time.
	/// </summary>
	void Finish();

	/// <summary>
	/// Plays the sound again from its start on the specified anchor with the given volume and pitch.
	/// </summary>
	/// <param name="anchor">Target anchor.</param>
	/// <param name="volume">Volume.</param>
	/// <param name="pitch">Pitch.</param>
	/// <param name="loop">Whether the sound loops.</param>
	void Replay(Transform anchor, float volume, float pitch, bool loop);
}
