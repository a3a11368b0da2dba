/*
 * Handles the button for one viking upgrade. SetUpgrade stores the viking, the upgrade and a
 * refresh callback, and picks the icon and the overlay. A click reaches BuyUpgrade through
 * UIButtonMessage, which opens a confirmation dialog worded from the current apply result.
 * ConfirmUpgrade checks again and applies the upgrade. OnDialogOpen and OnDialogClose let an owner
 * react to the dialog. SetUpgrade must run before any click, because BuyUpgrade uses the stored
 * viking and upgrade.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

public class SkillUpgradeButton : AttachedComponent<UIButton>
{
    public Action OnDialogOpen { get; set; }
    public Action OnDialogClose { get; set; }

    [SerializeField]
    private SpriteRenderer m_icon, m_topIcon;

    private Action m_updateAction;

    private VikingUpgrade m_upgrade;
    private IVikingData m_viking;

    private bool m_expired;

    /// <summary>
    /// Clears both icons until SetUpgrade runs, and sends clicks to BuyUpgrade, adding a
    /// UIButtonMessage if the object has none.
    /// </summary>
    public void Awake()
    {
        m_icon.sprite = null;
        m_topIcon.sprite = null;

        var button = GetComponent<UIButtonMessage>();
        if (button == null)
        {
            button = gameObject.AddComponent<UIButtonMessage>();
        }
        button.target = gameObject;
        // Found by name, so renaming BuyUpgrade breaks the click without any compile error.
        button.functionName = "BuyUpgrade";
    }

    public void BuyUpgrade()
    {
		var prefab = Resources.Load("Dialog/Content/BuyUpgrade");
        GameObject content = (GameObject)UnityEngine.Object.Instantiate(prefab);

        EUpgradeApplyResult result = m_viking.CanApplyUpgrade(m_upgrade);

        Debug.Log((int)result);

        string text;

        // Only an exact SUCCESS enables the confirm button.
        bool confirm = result == EUpgradeApplyResult.SUCCESS;

        UpgradeApplyDialog apply = content.GetComponentInChildren<UpgradeApplyDialog>();

        apply.SetUpgrade(m_upgrade, result);

        text = "BuyUpgradeConfirm";

        // The result is treated as flags. The first non-SUCCESS flag set in it, in Enum.GetValues
        // order, names the text key: a lone ALREADY_OWNED flag gives "ALREADY_OWNEDonButton".
        if (!confirm)
        {
            foreach (EUpgradeApplyResult enumResult in Enum.GetValues(typeof(EUpgradeApplyResult)))
            {
                if (enumResult != EUpgradeApplyResult.SUCCESS && (result & enumResult) == enumResult)
                {
                    text = enumResult + "onButton";
                    break;
                }
            }
        }

        if (OnDialogOpen != null)
            OnDialogOpen();

        // ConfirmUpgrade's bool result goes back to the dialog through OnWarningCanClose.
        DialogService.Confirmation(content, null, null, text, confirm, "BuyUpgradeCancel").OnWarningCanClose = ConfirmUpgrade;

    }

    /// <summary>
    /// Checks again because the viking may have changed while the dialog was open. On failure it
    /// lists every set flag and returns false without calling OnDialogClose. On success it applies
    /// the upgrade, refreshes, saves and resets the shower. On cancel it only calls OnDialogClose.
    /// </summary>
    private bool ConfirmUpgrade(bool confirm)
    {
        if (confirm)
        {
            EUpgradeApplyResult result = m_viking.CanApplyUpgrade(m_upgrade);
            if (result != EUpgradeApplyResult.SUCCESS)
            {
                string text = "UpgradeFailBoxExplain";
                string reasons = string.Empty;

                foreach (EUpgradeApplyResult enumResult in Enum.GetValues(typeof(EUpgradeApplyResult)))
                {
                    if (enumResult != EUpgradeApplyResult.SUCCESS && (result & enumResult) == enumResult)
                    {
                        // One entry is added per set flag, so a result with two flags lists two
                        // reasons.
                        reasons += "<\n->" + enumResult;
                    }
                }


                DialogService.Message(text + "&" + reasons, "UpgradeFailBoxTitle");

                return false;
            }

            m_viking.ApplyUpgrade(m_upgrade);
            // Called without a null check, so SetUpgrade must be given a non-null callback.
            m_updateAction();
            PartyManager.RequestSave();
            VikingDataShower.Reset.Trigger();
        }

        if (OnDialogClose != null)
            OnDialogClose();

        return true;
    }

    public void SetUpgrade(IVikingData viking, VikingUpgrade upgrade, bool expired, Action updateAction)
    {
        m_updateAction = updateAction;
        m_upgrade = upgrade;
        m_expired = expired;
        m_viking = viking;


        EUpgradeApplyResult result = m_viking.CanApplyUpgrade(m_upgrade);

        bool confirm = result == EUpgradeApplyResult.SUCCESS;

        // owned is also true for SUCCESS, so buyable and owned upgrades get the coloured icon; any
        // other result loads from the "UpgradeIcons/BW/" folder.
        bool owned = (result & EUpgradeApplyResult.ALREADY_OWNED) == EUpgradeApplyResult.ALREADY_OWNED ||
             result == EUpgradeApplyResult.SUCCESS;




        m_icon.sprite = Utils.LoadUniqueSpriteFromResourses("UpgradeIcons/" + (owned ? string.Empty : "BW/") + upgrade.Name);
        // The expired overlay wins over the owned overlay; with neither, the overlay sprite is
        // cleared.
        if (expired)
            m_topIcon.sprite = Utils.LoadUniqueSpriteFromResourses("UpgradeIcons/Expired");
        else if (viking.HasUpgrade(upgrade))
            m_topIcon.sprite = Utils.LoadUniqueSpriteFromResourses("UpgradeIcons/Owned");
        else
            m_topIcon.sprite = null;
    }
}
