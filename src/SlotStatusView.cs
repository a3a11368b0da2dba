/*
 * Base view for a cell status. SetStatus binds it to a status instance, claims a shared looping
 * sound and feeds child text displays. When the status expires, it fades its particles, removes
 * the object and calls back its owner.
 */
using UnityEngine;

public class SlotStatusView : MonoBehaviour, ITransformPositionProvider
{
    Vector3? ITransformPositionProvider.Position
    {
        get { return transform.position; }
    }
    public ISlotStatusInstance Status { get; private set; }

    [SerializeField]
    private UniqueAudioLoop _sfx;

    /// <summary>
    /// Releases the looping sound if the object is destroyed without going through expiration.
    /// </summary>
    void OnDestroy()
    {
        if (_sfx != null)
        {
            _sfx.Unrequest(this);
        }
    }

    public virtual void AfterStatusSetted()
    {

    }

    public void SetStatus(ISlotStatusInstance status, System.Action OnDestroy)
    {
        Status = status;
        if (_sfx != null)
        {
            _sfx.Request(this);
        }

        DurationExibithor dext = GetComponentInChildren<DurationExibithor>();
        if (dext != null)
        {
            dext.SetDuration(status.Duration);
        }

        StatusNameExibithor sext = GetComponentInChildren<StatusNameExibithor>();
        if (sext != null)
        {
            sext.SetStatus(status.Status);
        }

        // A status without a duration never registers this handler, so its view is only removed by
        // other means.
        if (status.Duration != null)
            status.Duration.OnExpiration.Register(() =>
            {
                // Faz efeitos de desaparecimento antes de destruir o objeto
                float lifetime = 0;
                // Stops each child particle system and keeps the longest start lifetime so
                // existing particles can finish first; for example, lifetimes of 1.5 and 3 give a
                // wait of 3.
                foreach (var ps in GetComponentsInChildren<ParticleSystem>())
                {
                    ps.Stop();
                    lifetime = Mathf.Max(lifetime, ps.startLifetime);
                }

                if (lifetime > 0)
                {
                    DelayedDestroy delayed = gameObject.AddComponent<DelayedDestroy>();
                    delayed._life = lifetime;
                }
                else
                {
                    Destroy(gameObject);
                }

                if (_sfx != null) {
                    _sfx.Unrequest(this);
                }

                // This calls the Action parameter, not Unity's OnDestroy message;
                // StatusViewController passes a callback that drops the view from its map.
                OnDestroy();
            });

        AfterStatusSetted();

    }

}
