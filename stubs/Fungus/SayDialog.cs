// Stand-in for Fungus's SayDialog: writes each line as "<speaker>: <text>" to the console and reports it done at once.
using System;
using UnityEngine;

namespace Fungus
{
    /// <summary>
    /// SetCharacterImage has an empty body in this stub, where Fungus's SayDialog shows the given
    /// sprite as the speaking character's portrait; Stop also writes nothing on screen here and
    /// only runs any pending onComplete.
    /// </summary>
    public class SayDialog : MonoBehaviour
    {
        public static SayDialog activeSayDialog;

        private Character _speakingCharacter;

        private Action _onComplete;

        public static SayDialog GetSayDialog()
        {
            if (activeSayDialog == null)
            {
                activeSayDialog = FindObjectOfType<SayDialog>();
            }
            if (activeSayDialog == null)
            {
                activeSayDialog = new GameObject("SayDialog").AddComponent<SayDialog>();
            }
            return activeSayDialog;
        }

        public void SetCharacter(Character character, Flowchart flowchart)
        {
            _speakingCharacter = character;
        }

        public void SetCharacterImage(Sprite image)
        {
        }

        /// <summary>
        /// There is no player to click or wait for, so waitForInput and fadeWhenDone change nothing.
        /// </summary>
        public void Say(string text, bool clearPrevious, bool waitForInput, bool fadeWhenDone, AudioClip voiceOverClip, Action onComplete)
        {
            string speaker = _speakingCharacter != null ? _speakingCharacter.nameText : null;
            Console.Out.WriteLine(string.IsNullOrEmpty(speaker) ? text : speaker + ": " + text);

            if (voiceOverClip != null)
            {
                AudioSource source = GetComponent<AudioSource>();
                if (source == null)
                {
                    source = gameObject.AddComponent<AudioSource>();
                }
                source.clip = voiceOverClip;
                source.Play();
            }

            _onComplete = onComplete;
            Complete();
        }

        public void Stop()
        {
            Complete();
        }

        private void Complete()
        {
            Action onComplete = _onComplete;
            _onComplete = null;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
