/*
 * Opens one description help pop-up when OnClick is invoked. The pop-up kind is chosen in the
 * inspector and forwarded to the matching DescriptionPopUps opener, and each opener fixes its own
 * content name and title color.
 */
using UnityEngine;

public class OpenDescriptionOnClick : MonoBehaviour
{
    /// <summary>
    /// Unity stores this field as the enum's integer value. Reordering or inserting members
    /// therefore changes which pop-up existing objects open, so new members belong at the end.
    /// </summary>
    private enum EDescriptionPopUp
	{
        Life,
        Energy, 
        AttackPower,
        Gold,
        Fuel,
        Xp,
        ClosedSlot,
        ClosedBackpackSlot,
        UpgradePoints,
		HatReward,
		HatChanceReward,
	}

    [SerializeField]
    private EDescriptionPopUp _popUpType;

    void OnClick()
	{
        // Every enum member has a case, so an unmatched value opens nothing.
        switch (_popUpType)
        {
            case EDescriptionPopUp.Life:
                DescriptionPopUps.OpenLifeHelp();
                break;
            case EDescriptionPopUp.Energy:
                DescriptionPopUps.OpenEnergyHelp();
                break;
            case EDescriptionPopUp.AttackPower:
                DescriptionPopUps.OpenAttackPowerHelp();
                break;
            case EDescriptionPopUp.Gold:
                DescriptionPopUps.OpenGoldHelp();
                break;
            case EDescriptionPopUp.Fuel:
                DescriptionPopUps.OpenFuelHelp();
                break;
            case EDescriptionPopUp.Xp:
                DescriptionPopUps.OpenXpHelp();
                break;
            case EDescriptionPopUp.ClosedSlot:
                DescriptionPopUps.OpenClosedSlotHelp();
                break;
            case EDescriptionPopUp.ClosedBackpackSlot:
                DescriptionPopUps.OpenClosedBackpackSlotHelp();
                break;
			case EDescriptionPopUp.UpgradePoints:
				DescriptionPopUps.OpenUpgradePointsHelp();
				break;
			case EDescriptionPopUp.HatReward:
				DescriptionPopUps.OpenHatRewardHelp();
				break;
			case EDescriptionPopUp.HatChanceReward:
				DescriptionPopUps.OpenHatChanceRewardHelp();
				break;
        }
    }
}
