/*
 * Base for components that show one viking's data. SetViking stores the viking, calls the
 * subclass's Set, and then raises sorting orders from an optional base layer. The view also
 * refreshes every 1/_updateFrequency seconds when that value is positive, and whenever the shared
 * static Reset slot fires while this component is enabled.
 */
using System.Collections;
using UnityEngine;
using GALLAVEL.Utils.Unity;

public abstract class VikingDataShower : MonoBehaviour
{
    [SerializeField]
    float _updateFrequency = 0.0f;

    protected int? _baseLayer = null;

    IVikingData _viking = null;

    private CEventSlot<IVikingData> _onVikingDataSet = new CEventSlot<IVikingData>();


	static CEventSlot _resetTrigger = new CEventSlot();

	public IVikingData Viking { get { return _viking; } }
	public static IEventTrigger Reset { get { return _resetTrigger; } }
    public IEventRegister<IVikingData> OnVikingDataSet { get { return _onVikingDataSet; } }

    void Start()
    {
        StartCoroutine(UpdateData());
    }

    void OnEnable()
    {
        _resetTrigger.Register(UpdateDataNow);
    }

    void OnDisable()
    {
        _resetTrigger.Unregister(UpdateDataNow);
    }

    void UpdateDataNow()
    {
        if (_viking != null)
            SetAndAdjust(_viking);
    }

    /// <summary>
    /// Started once from Start. With _updateFrequency 0 the loop never runs, and 2 refreshes every
    /// 0.5 seconds. The value is reread on each pass, so setting it to 0 ends the loop for good.
    /// </summary>
    IEnumerator UpdateData()
    {
        while (_updateFrequency > 0)
        {
            UpdateDataNow();
            yield return new WaitForSeconds(1.0f / _updateFrequency);
        }
    }

    void SetAndAdjust(IVikingData data)
    {
        if (data != null)
        {
            this.Set(data);
            if (_baseLayer != null)
                Algorithm.SetSortingOrderUpTo(this.gameObject, _baseLayer.Value);
        }
        else
            this.Set(data);
    }

    protected abstract void Set(IVikingData data);

    public void SetViking(IVikingData data, int? baseLayer = null)
    {
        this._baseLayer = baseLayer;
        // Refreshes and fires OnVikingDataSet only when the viking reference changes. The base
        // layer is stored even when it doesn't and applies on the next refresh.
        if ((data == null && _viking != null) || data != _viking)
        {
            _viking = data;
            SetAndAdjust(_viking);
            _onVikingDataSet.Trigger(_viking);
        }
    }
}
