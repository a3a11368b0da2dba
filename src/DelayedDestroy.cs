/*
 * Destroys its game object once _life seconds have passed since it was added; the adder usually
 * sets _life right away, to the longest effect still playing on the object.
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
