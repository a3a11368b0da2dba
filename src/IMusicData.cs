/*
 * Describes one music track as an intro clip and a looping clip, with a caching flag and a name.
 * Because it extends IEquatable, implementations define when two IMusicData values count as the
 * same track instead of relying only on reference identity.
 */
using System;
using UnityEngine;

/// <summary>
/// Representation of a music asset used in the music module.
/// </summary>
public interface IMusicData : IEquatable<IMusicData>
{
    /// <summary>
    /// Gets intro audio clip.
    /// </summary>
    /// <value>The intro audio clip.</value>
    AudioClip Intro { get; }

    /// <summary>
    /// Gets the looping audio clip.
    /// </summary>
    /// <value>The looping audio clip.</value>
    AudioClip Loop { get; }

    /// <summary>
    /// Gets a value indicating whether the IMusicData instance should be cached when executed.
    /// </summary>
    /// <value><c>true</c> if cache execution; otherwise, <c>false</c>.</value>
    bool CacheExecution { get; }

    string Name { get; }
}
