/*
 * Keeps scene objects matched to board statuses and fog. While active, each frame it scans every
 * cell for fog and spawns or fades fog views. It then spawns a view for each status instance that
 * has none. Prefabs come from serialized fields, or are loaded from Resources under SlotStatus/ on
 * first use. Updates stop when the match's build stage begins. They resume at scene start, when
 * the existing status views are destroyed.
 */
using UnityEngine;
using GALLAVEL.Utils.Unity;
using System.Collections.Generic;

public class StatusViewController : MonoBehaviour
{
    const string VIEWS_PATH = "SlotStatus/";
    bool _active = true;

    [SerializeField]
    GameObject _default;

    [SerializeField]
    GameObject _poisonCloud;

    [SerializeField]
    GameObject _spikeTrap;

    [SerializeField]
    GameObject _anomaly;

    [SerializeField]
    GameObject _fog;

    /// <summary>
    /// Maps each status instance to its view object. Entries leave through the expiration callback
    /// given to SetStatus, or in OnStart.
    /// </summary>
    Dictionary<ISlotStatusInstance, GameObject> _slotStatusViews = new Dictionary<ISlotStatusInstance, GameObject>();
    Dictionary<PiecePosition, GameObject> _fogViews = new Dictionary<PiecePosition, GameObject>();

    /// <summary>
    /// Read anew on each access, so both properties follow whichever board and match are current.
    /// </summary>
    CBoard Board { get { return Guaranteed<CBoard>.Instance; } }

    ILogicBoard LogicBoard { get { return Board.CurrentMatch.Board; } }

    /// <summary>
    /// Loads the prefab only when the field is empty and writes it back through the ref, so later
    /// calls reuse it. A missing asset leaves null, and the lookup runs again on the next call.
    /// </summary>
    public static GameObject GetView(string name, ref GameObject cache)
    {
        if (cache == null)
        {
            cache = (GameObject)Resources.Load(VIEWS_PATH + name);
        }

        return cache;
    }

	// Use this for initialization
	void Start ()
    {
        CBoard board = Guaranteed<CBoard>.Instance;

        board.CurrentMatch.Events.BeforeBuildStage.Register(SceneEnd);
        board.OnSceneStart.Register(OnStart);
    }

    GameObject GetStatusViewRefPrefab(ISlotStatus status)
    {
        // Type checks choose the prefab; any other status falls back to the DefaultStatus view.
        return status is PoisonCloud ? GetView("PoisonCloud", ref _poisonCloud) : 
                    (status is SpikeTrap ? GetView("SpikeTrap", ref _spikeTrap) : 
                        (status is Anomaly ? GetView("Anomaly", ref _anomaly) :
                            GetView("DefaultStatus", ref _default)));
    }

    void CreateStatusView(ISlotStatusInstance status)
    {
        Debug.Log("CreateStatusView " + status.Status);
        GameObject prefab = GetStatusViewRefPrefab(status.Status);

        // Nothing is recorded without a prefab, so Update tries this status again on the next
        // frame.
        if (prefab == null)
        {
            return;
        }

        GameObject obj = (GameObject)Instantiate(prefab, Board.GetCellPosition(status.Position), Quaternion.identity);
        _slotStatusViews.Add(status, obj);
        SlotStatusView view = obj.GetComponent<SlotStatusView>();

        view.SetStatus(status, () =>
        {
            _slotStatusViews.Remove(status);
        });



    }

    void SceneEnd()
    {
        _active = false;
    }

    void OnStart()
    {
        foreach (var item in _slotStatusViews)
            Destroy(item.Value);
        _slotStatusViews.Clear();
        _active = true;
    }

    void Update()
    {
        if (!_active) //Se não é o time certo de atualizar, então me deixe tranquilo
            return;


        ISlotStatusFactory status = LogicBoard.Status;

        ILogicBoard board = LogicBoard;
        for (int x = 0; x < board.Columns; x++)
        {
            for (int y = 0; y < board.Rows; y++)
            {
                bool haveFog = FogLogic.Has(x, y);
                PiecePosition position = new PiecePosition(x, y);

                if (haveFog)
                {
                    if (_fogViews.ContainsKey(position))
                        continue;

                    if (_fog == null)
                        _fog = (GameObject)Resources.Load("SlotStatus/Fog");

                    GameObject fog = (GameObject)Instantiate(_fog, Board.GetCellPosition(position), Quaternion.identity);
                    _fogViews.Add(position, fog);

                    // Adjusts fog sorting order
                    int depth = PieceView.DepthCalc(position) + 39;
                    Algorithm.SetSortingOrderUpTo(fog, depth);
                    continue;
                }
                else
                {
                  

                    GameObject go;
                    if (!_fogViews.TryGetValue(position, out go))
                        continue;

    
                    // Stops emission and leaves removal to DelayedDestroy, so existing particles
                    // can fade out.
                    foreach (ParticleSystem item in go.GetComponentsInChildren<ParticleSystem>())
                    {
                        item.Stop();
                    }
                    go.AddComponent<DelayedDestroy>();
    
                    _fogViews.Remove(position);
                    continue;
                }

            }
        }

        // Only instances without a view get one, so each status is created once while its entry
        // remains.
        for (int i = 0; i < status.Count; i++)
        {
            SlotStatusInstance instance = status[i];
            GameObject obj;
            if (_slotStatusViews.TryGetValue(instance, out obj))
                continue;

            Debug.Log("Try create " + instance.Status);
            
            CreateStatusView(instance);
            
        }
    }
}
