/*
 * Fades a SpriteRenderer's alpha toward a target through a FloatAnimator, writing each animated
 * value into the sprite colour and keeping its RGB. Awake must run before Set or StartValue,
 * because it gives the animator its updater and callback.
 */
using UnityEngine;

public class SpriteColorAlphaControl : MonoBehaviour {

    private SpriteRenderer _sprite;

    [SerializeField]
    private FloatAnimator _alpha = new FloatAnimator(0,1,20,20,20);

    private void Awake() {
        _alpha.Updater = new UpdaterOnDemand(this);
        _alpha.OnValueUpdate.Register(UpdateAlpha);
    }

    /// <summary>
    /// Writes the value straight to the sprite and then starts the animator from that same value.
    /// </summary>
    public void StartValue(float initial) {
        UpdateAlpha(initial);
        _alpha.Start(initial);
    }

    public void Set(float alpha, float acceleration, float deacceleration) {
        _alpha.SetAcceleration(acceleration);
        _alpha.SetDeacceleration(deacceleration);
        Set(alpha);
    }

    public void Set(float alpha) {
        _alpha.DesiredValue = alpha;
    }

    private void UpdateAlpha(float alpha) {
        // Finds the renderer on first use. If there is none, the update does nothing.
        if (_sprite == null) {
            _sprite = GetComponent<SpriteRenderer>();
        }
        if (_sprite == null) {
            return;
        }
        Color color = _sprite.color;
        color.a = alpha;
        _sprite.color = color;
    }
}
