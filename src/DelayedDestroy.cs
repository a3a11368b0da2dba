/*
 * Destroys its game object once _life seconds of frame time have passed.
 */
using UnityEngine;

public class DelayedDestroy : MonoBehaviour
{
    public float _life = 1f;

    private void Update()
    {
        _life -= Time.deltaTime;
        if (_life <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
