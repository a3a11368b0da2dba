/*
 * Applies a viking's look to its rig. SetColors clamps the incoming indices into each palette's
 * range and then calls UpdateColors. UpdateColors asks NewVikingColors for the color of every
 * registered CustomizationPart. It then activates exactly one hair object and shows the female or
 * male head group that contains it. LoadPartList must have filled _parts, or they must be
 * serialized, before colors can reach any part.
 */
using System.Collections.Generic;
using GALLAVEL.Utils.Unity;
using UnityEngine;

[ExecuteInEditMode]
public class NewVikingCustomization : MonoBehaviour
{
    [SerializeField]
    private GameObject _femaleHeads;
    [SerializeField]
    private GameObject _maleHeads;

    [SerializeField]
    private bool _test;

    [SerializeField]
    private bool _randomTest;

    /// <summary>
    /// These ranges match the modulo bounds in SetColors (16, 16, 8, 4, 10, 6). _ambientLight is
    /// only set from the inspector.
    /// </summary>
    [Range(0, 15)]
    [SerializeField]
	private int _mainColor;
    [Range(0, 15)]
    [SerializeField]
    private int _alternateColor;
    [Range(0, 7)]
    [SerializeField]
    private int _lightColor;
    [Range(0, 3)]
    [SerializeField]
    private int _skinColor;
    [Range(0, 9)]
    [SerializeField]
    private int _hairColor;
    [Range(0, 3)]
    [SerializeField]
    private int _ambientLight;
    [Range(0, 5)]
    [SerializeField]
	private int _hairType;

    [SerializeField]
	private List<CustomizationPart> _parts = new List<CustomizationPart>();

    [SerializeField]
    private List<GameObject> _hairs = new List<GameObject>();

	/// <summary>
	/// Replaces the list with every CustomizationPart below this object, including inactive ones.
	/// </summary>
	public void LoadPartList()
	{
		_parts = new List<CustomizationPart>(GetComponentsInChildren<CustomizationPart>(true));
	}

    /// <summary>
    /// The three skin parts share _skinColor and the two hair parts share _hairColor. Any other
    /// part keeps id 0.
    /// </summary>
    Color GetColor(EVikingCutomizationPart part)
    {
		NewVikingColors viking = NewVikingColors.Instance;

        int id = 0;

        switch (part)
        {
            case EVikingCutomizationPart.Main:
                id = _mainColor;
                break;
            case EVikingCutomizationPart.Alternate:
                id = _alternateColor;
                break;
            case EVikingCutomizationPart.Light:
                id = _lightColor;
                break;
            case EVikingCutomizationPart.SkinBase:
            case EVikingCutomizationPart.SkinMultiply:
            case EVikingCutomizationPart.SkinAdditive:
                id = _skinColor;
                break;
            case EVikingCutomizationPart.HairBase:
            case EVikingCutomizationPart.HairMultiply:
                id = _hairColor;
                break;
            case EVikingCutomizationPart.AmbientLight:
                id = _ambientLight;
                break;
        }

        return viking.GetColor(id, part);
    }

	/// <summary>
	/// An incoming MainColor of 18 becomes 18 % 16 = 2.
	/// </summary>
	public void SetColors(IVikingColors colors)
	{
		_mainColor = colors.MainColor % 16;
		_alternateColor = colors.AlternateColor % 16;
		_lightColor = colors.LightColor % 8;
		_skinColor = colors.SkinColor % 4;
		_hairColor = colors.HairColor % 10;
		_hairType = colors.HairType % 6;

        UpdateColors();
	}

	public void SetData(IVikingData data)
	{
		SetColors(data.Colors);
	}

    void UpdateColors()
    {
        for (int i = 0; i < _parts.Count; i++)
        {
            CustomizationPart part = _parts[i];

            part.SetColorData(GetColor(part.Part));
        }

        // With no hair objects the hair and head toggling is skipped; part colors are still
        // applied.
        if (_hairs.Count == 0)
        {
            return;
		}

		// The index wraps again against the actual hair count: hair type 5 with 4 hairs selects
		// index 1.
		int id = _hairType % _hairs.Count;

        for (int i = 0; i < _hairs.Count; i++)
        {
			_hairs[i].SetActive(i == id);
        }

        // Each head group stays visible only if the selected hair is nested under it. A hair under
        // neither group hides both.
        if(_femaleHeads != null)
		{
			_femaleHeads.SetActive(_hairs[id].transform.IsChildOf(_femaleHeads.transform));
		}

		if(_maleHeads != null)
		{
			_maleHeads.SetActive(_hairs[id].transform.IsChildOf(_maleHeads.transform));
		}
	}
}
