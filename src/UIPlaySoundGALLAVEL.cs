/*
 * Plays an assigned sound when NGUI sends the hover, press or click event that matches the chosen
 * trigger. Events are ignored while the component or its object is inactive, and the sound plays
 * through PlayUnrepeated at the object's position.
 */
using UnityEngine;
using UnityEngine.Audio;

[AddComponentMenu("GALLAVEL/NGUI/Interaction/GALLAVEL Play Sound")]
public class UIPlaySoundGALLAVEL : MonoBehaviour {

	
	public OverlapToleranceRandomClipFX _sound;

	public UIPlaySound.Trigger trigger = UIPlaySound.Trigger.OnClick;

	bool Enabled { get { return enabled && gameObject.activeInHierarchy; } }

	void OnHover (bool isOver)
	{
		if (Enabled)
		{
			// OnMouseOver matches the start of a hover and OnMouseOut its end. OnPress and
			// OnRelease below pair the same way.
			if (((isOver && trigger == UIPlaySound.Trigger.OnMouseOver) ||
				(!isOver && trigger == UIPlaySound.Trigger.OnMouseOut)))
				Play();
		}
	}

	void OnPress (bool isPressed)
	{
        if (Enabled) {
			if (((isPressed && trigger == UIPlaySound.Trigger.OnPress) ||
				(!isPressed && trigger == UIPlaySound.Trigger.OnRelease)))
				Play();
		}
	}

	void OnClick ()
	{
        if (Enabled && trigger == UIPlaySound.Trigger.OnClick) {
            Play();
        }
	}

	

	void Play ()
	{
        if (_sound != null) {
            _sound.PlayUnrepeated(transform.position, null, 0f);
        }
    }
}
