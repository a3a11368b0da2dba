/*
 * Shows a viking's class in a text mesh as a localized notation string. The string is built from
 * flags: an optional level marker and value, an optional class colour, and optional trait and
 * upgrade names placed before the class name.
 */
using System.Text;
using UnityEngine;

public class VikingClassShower : VikingDataShower
{
    [SerializeField]
    private tk2dTextMesh _label = null;
    [SerializeField]
    private bool _colored = false;
    [SerializeField]
    private bool _trait = false;
    [SerializeField]
    private bool _level = false;

    void Awake()
    {
        if (_label == null)
            _label = GetComponent<tk2dTextMesh>();
    }

    /// <summary>
    /// Appends in a fixed order: level marker, colour code, trait, upgrades (3,1) and (3,2), class
    /// name, colour end, level value. For example, with only _colored set and no upgrades, class C
    /// gives 'CColor&lt;&gt;C&lt;&gt;NC'.
    /// </summary>
    string GetNotation(IVikingData data)
    {
        StringBuilder builder = new StringBuilder();

        string className = data.GetVikingClass().ToString();

        if (_level)
        {
            builder.Append("ClassLevel&");
        }

        if (_colored)
        {
            builder.Append(className);
            builder.Append("Color");

            builder.Append("<>");
        }

        if (_trait)
        {
            builder.Append(data.TraitType);
            builder.Append("< >");
        }

        if (data.HasUpgrade(3, 1))
        {
            builder.Append(data.UpgradeName(3, 1));
            builder.Append("< >");
        }
        if (data.HasUpgrade(3, 2))
        {
            builder.Append(data.UpgradeName(3, 2));
            builder.Append("< >");
        }

        builder.Append(className);

        if (_colored)
        {
            builder.Append("<>");
            builder.Append("NC");
        }

        if (_level)
        {
            builder.Append("&<");
            builder.Append(data.CalculateLevel());
        }

        return builder.ToString();
    }

    /// <summary>
    /// A missing label skips the update. Null data sets empty text.
    /// </summary>
    protected override void Set(IVikingData data)
    {
        if (_label != null) _label.SetLocalizedText(data != null ? GetNotation(data) : string.Empty);
    }
}
