/*
 * Opens the backpack view by instantiating a prefab, unless one is already open or the current
 * match is in cast mode. An empty backpack shows a notification instead. Which backpack is checked
 * depends on a flag kept in step with BlueBackpackLogic's activity event, which the listener
 * subscribes to only while enabled.
 */
using UnityEngine;

public class CNGUIinGameEventListener : MonoBehaviour
{
    #region Open Dialogs

    bool _blue = false;

    /// <summary>
    /// Prefab containing whatever the Backpack should display and do
    /// </summary>
    public GameObject m_backPackOpenedPrefab;

    GameObject m_backPack;

    void OpenBackPack()
    {
        CRun currentRun = Guaranteed<CBoard>.Instance.CurrentMatch;
        // m_backPack stays set after instantiation, so repeated calls do nothing while that
        // instance exists.
        if (m_backPack == null && !currentRun.IsInCastMode)
        {
            // The flag set by SetBlueActive picks whose emptiness is tested.
            bool bpEmpty = _blue ? BlueBackpackLogic.IsEmpty : Backpack.Instance.IsEmpty;
            if(bpEmpty)
            {
                Guaranteed<CBoard>.Instance.TemporaryNotification("EmptyBackpack");
            }
            else
            {
                m_backPack = GameObject.Instantiate(m_backPackOpenedPrefab) as GameObject;
            }
        }
    }

    void OnDisable()
    {
        BlueBackpackLogic.OnActivityChange.Unregister(SetBlueActive);
    }

    void OnEnable()
    {
        BlueBackpackLogic.OnActivityChange.Register(SetBlueActive);
    }

    void SetBlueActive(bool active)
    {
        _blue = active;
    }

    #endregion
}
