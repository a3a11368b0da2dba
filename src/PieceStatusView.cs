/*
 * Spawns a visual effect on a board piece's view for a piece status and removes it when the status
 * expires. Effect prefabs are loaded from Resources by name and cached per component. The piece
 * view is looked up on the board obtained through Guaranteed<CBoard>.
 */
using System.Collections.Generic;
using UnityEngine;

public class PieceStatusView : MonoBehaviour
{
    private const string STATUS_FXS_PATH = "PieceStatus/";
    private Dictionary<string, GameObject> _cache = new Dictionary<string, GameObject>();

    private CBoard Board { get { return Guaranteed<CBoard>.Instance; } }

    public GameObject GetStatusFX(string name)
    {
        GameObject fx;
        // Only successful loads are cached, so a missing prefab is looked up again on every call.
        if (!_cache.TryGetValue(name, out fx))
        {
            fx = (GameObject)Resources.Load(STATUS_FXS_PATH + name);
            if (fx != null)
                _cache.Add(name, fx);
        }
        return fx;
    }


    public void TryCreate(IPieceStatusInstance status)
    {
        if (status == null || status.Piece == null)
            return;
        
        PieceView view = Board.GetPieceView(status.Piece);
        

        if (view == null)
            return;

        // The type checks are independent, so if a status matches several of them the last match
        // decides the effect; a status that matches none gets no effect.
        GameObject source = null;
        if (status.Status is LogicPiece.ShieldStatus)
        {
            source = GetStatusFX("Shield");
        }
        if (status.Status is LogicVikingPiece.EnhancedWeaponStatus)
        {
            source = GetStatusFX("EnhancedWeapon");
        }
        if (status.Status is LogicVikingPiece.BerzerkStatus)
        {
            source = GetStatusFX("Berzerk");
        }
        if (status.Status is LogicPiece.ElectricStatus)
        {
            source = GetStatusFX("Electrical");
        }
                
        if (status.Status is LogicPiece.ShadowStatus)
        {
            source = GetStatusFX("Shadow");
        }
        if (status.Status is LogicPiece.SaltStatus)
        {
            source = GetStatusFX("Salt");
        }
        if (status.Status is LogicPiece.VibroAxeStatus)
        {
            source = GetStatusFX("VibroAxe");
        }
        if (status.Status is ItemFactory.IceRifleItem.FrozenStatus)
        {
            source = GetStatusFX("Frozen");
        }

        if(source == null)
            return;

        // The effect is created at the view's position and then parented to the view so it follows
        // the piece.
        var go = (GameObject)GameObject.Instantiate(source, view.transform.position, Quaternion.identity);
        go.transform.parent = view.transform;
            // On expiration, the particle systems stop emitting and the object lives on for the
            // longest particle start lifetime so live particles can finish. Lifetimes of 0.5 and 2
            // give a 2-second delayed destroy; with no particles the object is destroyed at once.
            status.OnExpiration.Register(() =>
            {
                float max = 0;
                foreach (var ps in go.GetComponentsInChildren<ParticleSystem>())
                {
                    ps.Stop();
                    max = Mathf.Max(max, ps.startLifetime);
                }
                if(max > 0)
                {
                    DelayedDestroy del = go.AddComponent<DelayedDestroy>();
                    del._life = max;
                }
                else
                {
                    Destroy(go);
                }
            });
    }
}
