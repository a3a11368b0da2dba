/*
 * Loads icon sprites from Resources by filling a folder template with a name, and maps a viking's
 * class and upgrade state to a skill icon name. Items and ship upgrades are named by their
 * ToString output, drops and viking upgrades by their Name, and skills through GetSkillName.
 */
using UnityEngine;

public class SpriteIconMananger
{

    /// <summary>
    /// Items and drops share one folder, as do viking upgrades and skills.
    /// </summary>
    private const string ITEM_PATH = "Sprites/Items/{0}";
    private const string DROP_PATH = "Sprites/Items/{0}";
    private const string SHIP_UPGRADE_PATH = "Sprites/ShipUpgrades/{0}";
    private const string VIKING_UPGRADES = "UpgradeIcons/{0}";
    private const string SKILL_PATH = "UpgradeIcons/{0}";

    /// <summary>
    /// The name fills the template's {0}, so ITEM_PATH with "Axe" gives "Sprites/Items/Axe".
    /// </summary>
    private static Sprite GetIcon(string path, string name)
    {
        return Utils.LoadUniqueSpriteFromResourses(string.Format(path, name));
    }

    public static Sprite GetItem(IItem item)
    {
        return GetIcon(ITEM_PATH, item.ToString());
    }

    public static Sprite GetDrop(IDrop drop)
    {
        return GetDrop(drop.Name);
    }

    public static Sprite GetDrop(string name)
    {
        return GetIcon(DROP_PATH, name);
    }

    public static Sprite GetUpgrade(IShipUpgrade upgrade)
    {
        return GetIcon(SHIP_UPGRADE_PATH, upgrade.ToString());
    }

    public static Sprite GetVikingUpgrade(IVikingUpgrade upgrade)
    {
        return GetIcon(VIKING_UPGRADES, upgrade.Name);
    }

    public static string GetSkillName(IVikingData viking)
    {
        if (viking == null)
        {
            return null;
        }
        // Level 0 means neither upgrade is held. Upgrade (1, 1) is checked first, so a viking
        // holding both counts as level 1, and only a viking with (1, 2) alone reaches level 2.
        int level = 0;
        if (viking.HasUpgrade(1, 1))
        {
            level = 1;
        }
        else if (viking.HasUpgrade(1, 2))
        {
            level = 2;
        }
        string skillName = null;
        // Each known class maps levels 0 to 2 to three skill names; a tank viking with upgrade (1,
        // 2) but not (1, 1) gets "TankLanceStrike". Any other class leaves the name null.
        if (viking.GetVikingClass().Equals(CVikingParty.ShooterVikingClass))
        {
            if (level == 0)
            {
                skillName = "BasicMortarSkill";
            }
            if (level == 1)
            {
                skillName = "ShooterEnhancedMortar";
            }
            if (level == 2)
            {
                skillName = "ShooterRicochet";
            }
        }
        else if (viking.GetVikingClass().Equals(CVikingParty.TankVikingClass))
        {
            if (level == 0)
            {
                skillName = "BasicPushSkill";
            }
            if (level == 1)
            {
                skillName = "TankPull";
            }
            if (level == 2)
            {
                skillName = "TankLanceStrike";
            }
        }
        else if (viking.GetVikingClass().Equals(CVikingParty.SneakyVikingClass))
        {
            if (level == 0)
            {
                skillName = "BasicTrapperSkill";
            }
            if (level == 1)
            {
                skillName = "SneakyTrapMaster";
            }
            if (level == 2)
            {
                skillName = "SneakyScoutAhead";
            }
        }
        else if (viking.GetVikingClass().Equals(CVikingParty.MechanicVikingClass))
        {
            if (level == 0)
            {
                skillName = "BasicShieldSkill";
            }
            if (level == 1)
            {
                skillName = "MechanicEnhancedShield";
            }
            if (level == 2)
            {
                skillName = "MechanicEnhancedWeapon";
            }
        }
        else if (viking.GetVikingClass().Equals(CVikingParty.SniperVikingClass))
        {
            if (level == 0)
            {
                skillName = "BasicPiercingShotSkill";
            }
            if (level == 1)
            {
                skillName = "SniperEnhancedPiercingShot";
            }
            if (level == 2)
            {
                skillName = "SniperDoubleShot";
            }
        }
        else if (viking.GetVikingClass().Equals(CVikingParty.BerzerkerVikingClass))
        {
            if (level == 0)
            {
                skillName = "BasicLeapSkill";
            }
            if (level == 1)
            {
                skillName = "BerserkerEnhancedLeap";
            }
            if (level == 2)
            {
                skillName = "BerserkerWhirlwind";
            }
        }
        return skillName;
    }

    /// <summary>
    /// A null name, from a null viking or an unlisted class, returns null without loading anything.
    /// </summary>
    public static Sprite GetSkill(string iconName)
    {
        if (iconName == null)
        {
            return null;
        }

        return GetIcon(SKILL_PATH, iconName);
    }

    /// <summary>
    /// The icon file name is the skill name returned by GetSkillName.
    /// </summary>
    public static Sprite GetSkill(IVikingData viking)
    {
        string iconName = GetSkillName(viking);
        return GetSkill(iconName);
    }

    /// <summary>
    /// Loaded again on every access from the skills folder under the name "Locked".
    /// </summary>
    public static Sprite Lock
    {
        get
        {
            return GetIcon(SKILL_PATH, "Locked");
        }
    }
}
