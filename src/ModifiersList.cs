/*
 * Shows which level modifiers are active by toggling icon objects, and writes the fury and vigor
 * levels into text meshes. When _staticData is set, Start reads the global Modifiers. SetLevel
 * reads a given definition and stores it. The static Open*Details methods show the ModifierInfo
 * dialog for one modifier. The instance *Details handlers pick their value from the stored
 * definition, falling back to the global Modifiers when SetLevel has not run.
 */
using GALLAVEL.Utils.Unity;
using UnityEngine;

public class ModifiersList : MonoBehaviour
{
    [SerializeField]
    private GameObject _fury;
    [SerializeField]
    private tk2dTextMesh _furyLevel;
    [SerializeField]
    private GameObject _vigor;
    [SerializeField]
    private tk2dTextMesh _vigorLevel;
    [SerializeField]
    private GameObject _blueBackpack;
    [SerializeField]
    private GameObject _anomaly;
    [SerializeField]
    private GameObject _fog;
    [SerializeField]
    private HorizontalOrganizer _ho;
    [SerializeField]
    private GameObject _disableOnNoModifier;

    /// <summary>
    /// Stays null until SetLevel runs; the *Details handlers treat null as "use the global
    /// Modifiers".
    /// </summary>
    private IModifiersDefinition _modifiers;

    [SerializeField]
    private bool _staticData = true;

    /// <summary>
    /// Only runs with _staticData set, and never touches _disableOnNoModifier. If SetLevel is
    /// called before Start while _staticData is still true, Start overwrites those values with the
    /// global ones.
    /// </summary>
    private void Start()
    {
        if (_staticData)
        {
            if (_blueBackpack != null)
            {
                _blueBackpack.SetActive(Modifiers.BlueBackpack.IsActive);
            }

            if (_fury != null)
            {
                // Only a positive level shows the icon: Fury 0 hides it and Fury 2 shows it.
                _fury.SetActive(Modifiers.Fury > 0);
            }

            if (_vigor != null)
            {
                _vigor.SetActive(Modifiers.Vigor > 0);
            }

            if (_fog != null)
            {
                _fog.SetActive(Modifiers.Fog.IsActive);
            }

            if (_anomaly != null)
            {
                _anomaly.SetActive(Modifiers.Anomaly.IsActive);
            }

            if (_furyLevel != null)
            {
                _furyLevel.SetLocalizedText("<" + Modifiers.Fury);
            }

            if (_vigorLevel != null)
            {
                _vigorLevel.SetLocalizedText("<" + Modifiers.Vigor);
            }
        }
    }

    public void SetLevel(LevelInstance level)
    {
        SetLevel(level.Modifiers);
    }

    /// <summary>
    /// Every view reference is optional and is skipped when null, so one prefab can carry any
    /// subset of the icons.
    /// </summary>
    public void SetLevel(IModifiersDefinition modifiers)
    {
        _modifiers = modifiers;

        if (_blueBackpack != null)
        {
            _blueBackpack.SetActive(modifiers.BlueBackpack.IsActive);
        }

        if (_fury != null)
        {
            _fury.SetActive(modifiers.Fury > 0);
        }

        if (_vigor != null)
        {
            _vigor.SetActive(modifiers.Vigor > 0);
        }

        if (_furyLevel != null)
        {
            _furyLevel.SetLocalizedText("<" + modifiers.Fury);
        }

        if (_vigorLevel != null)
        {
            _vigorLevel.SetLocalizedText("<" + modifiers.Vigor);
        }

        if (_fog != null)
        {
            _fog.SetActive(modifiers.Fog.IsActive);
        }

        if (_anomaly != null)
        {
            _anomaly.SetActive(modifiers.Anomaly.IsActive);
        }

        // This object stays active only while the definition reports Has, which lets a container
        // hide when nothing applies.
        if (_disableOnNoModifier != null)
        {
            _disableOnNoModifier.SetActive(modifiers.Has);
        }
    }

    /// <summary>
    /// Loads the ModifierInfo prefab, passes it the name and value, and shows it with modName as
    /// the title key in Orange. The caller receives DialogService's future.
    /// </summary>
    private static IDelayedFuture OpenInfo(string modName, int value)
    {
        GameObject dialog = (GameObject)Instantiate(Resources.Load("Dialog/Content/ModifierInfo"));

        dialog.GetComponent<ModifierInfoDialog>().SetModifier(modName, value);

        return DialogService.Message(dialog, modName, EPopupTitleColor.Orange, null);
    }

    public static IDelayedFuture OpenFuryDetails(int val)
    {
        return OpenInfo("FuryModifier", val);
    }

    public static IDelayedFuture OpenVigorDetails(int val)
    {
        return OpenInfo("VigorModifier", val);
    }

    public static IDelayedFuture OpenBlueBackpackDetails(int val)
    {
        return OpenInfo("BlueBackpackModifier", val);
    }

    public static IDelayedFuture OpenAnomalyDetails(int val)
    {
        return OpenInfo("AnomalyModifier", val);
    }

    /// <summary>
    /// Fog carries no number, so the dialog always receives 0.
    /// </summary>
    public static IDelayedFuture OpenFogDetails()
    {
        return OpenInfo("FogModifier", 0);
    }

    /// <summary>
    /// With a stored definition whose Fury is 3, this opens the dialog with 3. Without one, the
    /// global Modifiers.Fury is used.
    /// </summary>
    public void FuryDetails()
    {
        OpenFuryDetails(_modifiers != null? _modifiers.Fury : Modifiers.Fury);
    }

    public void VigorDetails()
    {
        OpenVigorDetails(_modifiers != null? _modifiers.Vigor : Modifiers.Vigor);
    }

    /// <summary>
    /// The blue backpack's shown value is its Balance.Moviments, while the anomaly's value (below)
    /// is its Damage.
    /// </summary>
    public void BlueBackpackDetails()
    {
        OpenBlueBackpackDetails(_modifiers != null ? _modifiers.BlueBackpack.Balance.Moviments : Modifiers.BlueBackpack.Balance.Moviments);
    }

    public void AnomalyDetails()
    {
        OpenAnomalyDetails(_modifiers != null ? _modifiers.Anomaly.Damage : Modifiers.Anomaly.Damage);
    }

    public void FogDetails()
    {
        OpenFogDetails();
    }
}
