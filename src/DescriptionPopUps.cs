/*
 * Opens help dialogs by content name. OpenHelp first tries to load a prefab from
 * Dialog/Content/Description/<name> and shows an instance of it as the dialog body. If no such
 * prefab exists, it shows the localized text key <name>_Explanation instead. Either way the title
 * key is <name>_Title. Each public opener fixes one name and title color. OpenSkillHelp instead
 * fills the BuyUpgrade dialog with a skill name.
 */
using GALLAVEL.Utils.Unity;
using UnityEngine;

public static class DescriptionPopUps
{
	/// <summary>
	/// Single-argument entry point; it always uses a Yellow title.
	/// </summary>
	public static void OpenHelp(string name)
	{
		OpenHelp(name, EPopupTitleColor.Yellow);
	}

	/// <summary>
	/// The nullable color is passed straight to DialogService; every shown caller supplies a value.
	/// </summary>
	private static void OpenHelp(string name, EPopupTitleColor? color)
	{
		GameObject prefab = Resources.Load("Dialog/Content/Description/" + name) as GameObject;

		if (prefab != null)
		{
			DialogService.Message(Object.Instantiate(prefab), name + "_Title", color);
		}
        else
        {
			DialogService.Message(name + "_Explanation", name + "_Title", color);
		}
    }

    public static void OpenLifeHelp()
    {
        OpenHelp("LifeHelp", EPopupTitleColor.Red);
    }

    public static void OpenEnergyHelp()
    {
        OpenHelp("EnergyHelp", EPopupTitleColor.LightBlue);
    }

    public static void OpenAttackPowerHelp()
    {
        OpenHelp("AttackPowerHelp", EPopupTitleColor.Purple);
    }

	public static void OpenGoldHelp()
	{
        OpenHelp("GoldHelp", EPopupTitleColor.Yellow);
	}

	public static void OpenFuelHelp()
	{
        OpenHelp("FuelHelp", EPopupTitleColor.Orange);
    }

	public static void OpenXpHelp()
	{
        OpenHelp("XpHelp", EPopupTitleColor.Green);
	}

	public static void OpenClosedSlotHelp()
	{
        OpenHelp("ClosedSlotHelp", EPopupTitleColor.DarkBlue);
	}

	public static void OpenClosedBackpackSlotHelp()
	{
        OpenHelp("ClosedBackpackSlotHelp", EPopupTitleColor.DarkBlue);
	}

	public static void OpenEmptyBackpackSlotHelp()
	{
        OpenHelp("EmptyBackpackSlotHelp", EPopupTitleColor.LightBlue);
	}

	public static void OpenUpgradePointsHelp()
	{
        OpenHelp("UpgradePointsHelp", EPopupTitleColor.Green);
	}

	public static void OpenHatRewardHelp()
	{
		OpenHelp("HatRewardHelp", EPopupTitleColor.Purple);
	}

	public static void OpenHatChanceRewardHelp()
	{
		OpenHelp("HatChanceRewardHelp", EPopupTitleColor.Purple);
	}

	public static void OpenLeaderboardHelp()
	{
		OpenHelp("LeaderboardHelp", EPopupTitleColor.Green);
	}

	/// <summary>
	/// Unlike OpenHelp, this shows the dialog with no title key or title color. UpgradeApplyDialog
	/// must exist on the BuyUpgrade prefab or one of its children.
	/// </summary>
	public static void OpenSkillHelp(IVikingData data)
	{
		GameObject dialog = (GameObject)Object.Instantiate(Resources.Load("Dialog/Content/BuyUpgrade"));

		dialog.GetComponentInChildren<UpgradeApplyDialog>().SetSkill(SpriteIconMananger.GetSkillName(data));

		DialogService.Message(dialog);
	}
}
