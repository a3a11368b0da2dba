// Stand-in for Unity's AudioMixerGroup: a named output group of an AudioMixer.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup()
        {
        }
    }
}
