/*
 * Shows one upgrade tier as three SkillUpgradeButtons, one for the attribute and two for the
 * alternative options, with lock backgrounds for the attribute and skill rows. It forwards every
 * button's dialog open and close to its own OnDialogOpen and OnDialogClose. SetTier passes the
 * viking, the tier and the refresh callback to each button.
 */
using System;
using UnityEngine;


[ExecuteInEditMode]
public class TierUpgradeUI : MonoBehaviour
{
    public Action OnDialogOpen { get; set; }
    public Action OnDialogClose { get; set; }

    [SerializeField]
    private SkillUpgradeButton m_attribute;
    [SerializeField]
    private SkillUpgradeButton m_alternative1;
    [SerializeField]
    private SkillUpgradeButton m_alternative2;

    [SerializeField]
    private GameObject _attributeLockBkg;
    [SerializeField]
    private GameObject _skillsLockBkg;

    void Start()
    {
        // The lambdas read the properties when they run, so handlers assigned after Start are
        // still called.
        m_attribute.OnDialogOpen = () => { if (OnDialogOpen != null) OnDialogOpen(); };
        m_attribute.OnDialogClose = () => { if (OnDialogClose != null) OnDialogClose(); };
        m_alternative1.OnDialogOpen = () => { if (OnDialogOpen != null) OnDialogOpen(); };
        m_alternative1.OnDialogClose = () => { if (OnDialogClose != null) OnDialogClose(); };
        m_alternative2.OnDialogOpen = () => { if (OnDialogOpen != null) OnDialogOpen(); };
        m_alternative2.OnDialogClose = () => { if (OnDialogClose != null) OnDialogClose(); };
    }

    /// <summary>
    /// Locks show for whatever is not open. Each option is marked expired when the viking owns the
    /// other one: owning Option2 marks Option1 expired, and the reverse. The attribute is never
    /// marked expired.
    /// </summary>
    public void SetTier(IVikingData viking, IVikingUpgradeTier tier, bool openAttribute, bool openSkill, Action updateAction)
    {
        UpdateLock(!openAttribute, !openSkill);
        
        m_attribute.SetUpgrade(viking, tier.Attribute, false, updateAction);
        m_alternative1.SetUpgrade(viking, tier.Option1, viking.HasUpgrade(tier.Option2), updateAction);
        m_alternative2.SetUpgrade(viking, tier.Option2, viking.HasUpgrade(tier.Option1), updateAction);
    }

    private void UpdateLock(bool attributeLock, bool skillLock)
    {
        _attributeLockBkg.SetActive(attributeLock);
        _skillsLockBkg.SetActive(skillLock);
    }
}
