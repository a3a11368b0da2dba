/*
 * Holds the palettes used for viking customization and resolves a stored index plus a body part to
 * a color. A single instance is reached through Instance, and in play mode it survives scene
 * loads. Indices wrap around each list's length, so any int maps to an entry. An inspector toggle
 * scales the main colors' RGB in place, and it also works in edit mode.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One skin tone bundles three colors, returned for the skin base, multiply and additive parts.
/// </summary>
[System.Serializable]
public class SkinColor
{
    [SerializeField]
    private Color _base;
    [SerializeField]
    private Color _multiply;
    [SerializeField]
    private Color _addtive;

	public Color Base
	{
		get
		{
			return _base;
		}
	}

	public Color Multiply
	{
		get
		{
			return _multiply;
		}
	}

	public Color Addtive
	{
		get
		{
			return _addtive;
		}
	}
}

/// <summary>
/// One hair tone bundles a base and a multiply color.
/// </summary>
[System.Serializable]
public class HairColor
{
    [SerializeField]
    private Color _base;
    [SerializeField]
    private Color _multiply;

	public Color Base
	{
		get
		{
			return _base;
		}
	}

	public Color Multiply
	{
		get
		{
			return _multiply;
		}
	}
}

[ExecuteInEditMode]
public class NewVikingColors : MonoBehaviour
{
    /// <summary>
    /// Factor applied to the main colors' red, green and blue when _doMultiply is ticked. Alpha is
    /// left unchanged.
    /// </summary>
    [SerializeField]
    private float _multiply = 2;

    [SerializeField]
    private bool _doMultiply;

    [SerializeField]
    private List<Color> _mainColors = new List<Color>();
    [SerializeField]
    private List<Color> _lightColors = new List<Color>();
    [SerializeField]
    private List<SkinColor> _skinColors = new List<SkinColor>();
    [SerializeField]
    private List<HairColor> _hairColors = new List<HairColor>();
    [SerializeField]
    private List<Color> _ambientColors = new List<Color>();

	/// <summary>
	/// These count properties report list sizes only; indices beyond them still resolve through
	/// wrap-around.
	/// </summary>
	public int MainColors
	{
		get
		{
			return _mainColors.Count;
		}
	}

	public int AlternateColors
	{
		get
		{
			return _mainColors.Count;
		}
	}

	public int LightColors
	{
		get
		{
			return _lightColors.Count;
		}
	}

	public int SkinColors
	{
		get
		{
			return _skinColors.Count;
		}
	}

	public int HairColors
	{
		get
		{
			return _hairColors.Count;
		}
	}

	public int AmbientColors
	{
		get
		{
            return _ambientColors.Count;
		}
	}

	private static NewVikingColors _instance;
	/// <summary>
	/// Lookup order: the cached field, then Singleton&lt;NewVikingColors&gt;.Instance, then a fresh
	/// instance of the VikingColors resource prefab. That prefab must carry this component.
	/// </summary>
	public static NewVikingColors Instance
    {
        get
        {
			if (_instance == null)
			{
                _instance = Singleton<NewVikingColors>.Instance;

				if (_instance == null)
				{
					GameObject go = (GameObject)Instantiate(Resources.Load("VikingColors"));
                    _instance = go.GetComponent<NewVikingColors>();
				}
			}

			return _instance;
        }
    }

    /// <summary>
    /// Wraps any id into range, including negative ones. With 4 entries, id 9 gives (1+4)%4 = 1 and
    /// id -1 gives (-1+4)%4 = 3. An empty list of Color returns default(Color). An empty list of a
    /// class type returns a new instance whose colors are default.
    /// </summary>
    T GetElement<T>(List<T> list, int id) where T : new()
	{
		if (list.Count == 0)
		{
            return default(T) != null ? default(T) : new T();
		}

		int count = list.Count;

		return list[(id % count + count) % count];
	}

	/// <summary>
	/// Any part not listed returns white.
	/// </summary>
	public Color GetColor(int id, EVikingCutomizationPart part)
	{
		switch (part)
		{
			case EVikingCutomizationPart.Main:
                return GetElement<Color>(_mainColors, id);
			case EVikingCutomizationPart.Alternate:
                return GetElement<Color>(_mainColors, id);
			case EVikingCutomizationPart.Light:
                return GetElement<Color>(_lightColors, id);
			case EVikingCutomizationPart.SkinBase:
				return GetElement(_skinColors, id).Base;
			case EVikingCutomizationPart.SkinMultiply:
                return GetElement(_skinColors, id).Multiply;
            case EVikingCutomizationPart.SkinAdditive:
                return GetElement(_skinColors, id).Addtive;
			case EVikingCutomizationPart.HairBase:
                return GetElement(_hairColors, id).Base;
			case EVikingCutomizationPart.HairMultiply:
                return GetElement(_hairColors, id).Multiply;
			case EVikingCutomizationPart.AmbientLight:
                return GetElement(_ambientColors, id);
			default:
				return Color.white;
		}
	}

    /// <summary>
    /// Acts as a one-shot inspector button: the flag resets before the loop, so each tick scales
    /// the colors once. With factor 2, (0.2, 0.3, 0.4) becomes (0.4, 0.6, 0.8).
    /// </summary>
    void Update()
    {
        if(_doMultiply)
        {
            _doMultiply = false;

            for (int i = 0; i < _mainColors.Count; i++)
            {
                Color c = _mainColors[i];
                c.r *= _multiply;
                c.g *= _multiply;
                c.b *= _multiply;

                _mainColors[i] = c;
			}
		}
	}

    /// <summary>
    /// A duplicate removes only this component, not its GameObject. DontDestroyOnLoad is guarded
    /// because it works only in play mode, and this script also runs in the editor.
    /// </summary>
    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);

            return;
        }
        
        _instance = this;

        if (Application.isPlaying)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
