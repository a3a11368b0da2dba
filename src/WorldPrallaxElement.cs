/*
 * Shifts an object horizontally according to how far the camera has moved since Awake, giving a
 * parallax effect.
 */
using UnityEngine;

public class WorldPrallaxElement: MonoBehaviour {
    Vector3 _initialPosition;
    Vector3 _initialDelta;
    Transform _reference;

    [SerializeField] float _parallaxModifier = 1;

    void Awake() {
        _reference = Guaranteed<Camera>.Instance.transform;
        _initialPosition = _reference.position;
        _initialDelta = transform.position;
    }

    void LateUpdate() {
        Vector3 newtPos = transform.position;
        // With a modifier of 0.5, moving the camera 10 right gives an offset of -10 * -0.5 = +5; a
        // modifier of 1 keeps the starting x.
        newtPos.x = _initialDelta.x + ((_initialPosition.x - _reference.position.x) * (_parallaxModifier - 1));
        transform.position = newtPos;
    }


}
