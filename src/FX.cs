/*
 * Spawns a prefab effect after an inspector delay and hands it a lifetime for removal. PlayFx
 * starts a coroutine on the board instance, waits _delay seconds (0 to 2), then instantiates
 * m_prefab at the position with the given scale. The popup overload also moves the spawned
 * renderers onto the Popup sorting layer.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FX
{
    [SerializeField]
    private GameObject m_prefab = null;

    [Range(0, 2f)]
    [SerializeField]
    private float _delay;

    public void PlayFx(Vector3 pos)
    {
        PlayFx(pos, Vector3.one);
    }

    public void PlayFx(Vector3 pos, Vector3 scale)
    {
        Delayer.StartCoroutine(DelayedPlay(pos, scale));
    }

    /// <summary>
    /// FX is a plain serializable class, not a MonoBehaviour, so its coroutines are hosted by the
    /// board singleton.
    /// </summary>
    private MonoBehaviour Delayer { get { return Guaranteed<CBoard>.Instance; } }

    private IEnumerator DelayedPlay(Vector3 pos, Vector3 scale)
    {
        yield return new WaitForSeconds(_delay);
        InstantiateFX(pos, scale);
    }

    private GameObject InstantiateFX(Vector3 pos, Vector3 scale)
    {
        // With no prefab assigned, every PlayFx does nothing after its delay; the popup path
        // checks for this null return.
        if (m_prefab == null) return null;
        var go = (GameObject)GameObject.Instantiate(m_prefab, pos, Quaternion.identity);
        go.transform.localScale = scale;
        // The lifetime is the longest particle duration among the children. For example, systems
        // of 1.5 s and 0.8 s give 1.5. With no particle systems it stays 0.
        float max = 0f;

        //auto destroy fx
        foreach (var psys in go.GetComponentsInChildren<ParticleSystem>())
        {
            max = Mathf.Max(max, psys.duration);
        }
        go.AddComponent<DelayedDestroy>()._life = max;
        return go;
    }

    public void PlayFx(Vector3 pos, Vector3 scale, int popupBaseDelta)
    {
        Delayer.StartCoroutine(DelayedPlay(pos, scale, popupBaseDelta));
    }

    private IEnumerator DelayedPlay(Vector3 pos, Vector3 scale, int popupBaseDelta)
    {
        yield return new WaitForSeconds(_delay);
        var go = InstantiateFX(pos, scale);
        if (go != null)
        {
            var renders = go.GetComponentsInChildren<Renderer>();
            foreach (var rend in renders)
            {
                // Adding the delta keeps each renderer's relative order: an order of 3 with a
                // delta of 100 becomes 103 on the Popup layer.
                rend.sortingOrder = rend.sortingOrder + popupBaseDelta;
                rend.sortingLayerID = SortingLayer.NameToID("Popup");
            }    
        }
    }

    public override string ToString()
    {
        return string.Format("[StackFX:{0},{1}]", m_prefab != null ? m_prefab.name : "NULL", _delay);
    }
}
