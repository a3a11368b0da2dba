/*
 * Fills a viking info panel from an IVikingData: name, class, level, stats, XP, price, level bar
 * and skill icon. It also places a dancing viking model at a position transform with a coloured
 * holo sprite behind it. Set overrides the VikingDataShower base. It rebuilds the model, clears
 * the stat texts for null data or NullVikingClass data, and otherwise fills the panel and raises
 * OnVikingDataSet. Most display fields are null-checked, so a prefab can leave them unassigned.
 * The static CreateDancingViking overloads build the same model for other callers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using System.Text;

public class VikingInfoShower : VikingDataShower
{
	/// <summary>
	/// Chooses which class text the class GetNotation overload builds.
	/// </summary>
	public enum EClassNotation
	{
		ONLY_COLORED_CLASS,
		COLORED_CLASS_WITH_LEVEL,
		ONLY_CLASS,
		CLASS_WITH_LEVEL
	}

	/// <summary>
	/// Chooses how the stat GetNotation overload formats life, mana and attack power.
	/// </summary>
	public enum EVikingStatNotation
	{
		ONLY_ICONS,
		LABEL_PLUS_ICONS,
		ICON_PLUS_COUNTER,
		LABEL_PLUS_COUNTER,
		VALUE
	}

	[SerializeField] private tk2dTextMesh m_name;
	[SerializeField] private EClassNotation m_classNotation;
	[SerializeField] private tk2dTextMesh m_class;
    [SerializeField]
    private tk2dTextMesh m_level;
    [SerializeField]
    private tk2dClippedSprite m_levelBar;
	[SerializeField] private EVikingStatNotation m_statNotation;
	[SerializeField] private tk2dTextMesh m_life;
	[SerializeField] private tk2dTextMesh m_mana;
	[SerializeField] private tk2dTextMesh m_attackPower;
    [SerializeField]
    private tk2dTextMesh m_xp;
    [SerializeField]
    private tk2dTextMesh m_goldValue;
    [SerializeField]
    private Transform m_vikingPosition;
	[SerializeField] private SpriteRenderer m_upgradeIcon;
    [SerializeField]
    private SpriteRenderer m_holoRenderer;
    /// <summary>
    /// These objects are deactivated and these behaviours disabled when the data is null or of
    /// NullVikingClass; they are reactivated otherwise.
    /// </summary>
    [SerializeField]
    private List<GameObject> m_deactivateGameObjectsWhenNull;
    [SerializeField]
    private List<MonoBehaviour> m_deactivateBehavioursWhenNull;

    /// <summary>
    /// Sort layer applied to the dancing model created by RefreshDancingViking.
    /// </summary>
    [SerializeField]
    private ESortLayers m_vikingLayer = ESortLayers.Notification;
    /// <summary>
    /// Sorting-order offset for the model, raised at refresh time so the model draws above the holo
    /// renderer.
    /// </summary>
    [SerializeField]
    private int _orderOffset;

    [SerializeField]
    private SpriteRenderer _skillIcon;

    /// <summary>
    /// The last data passed to Set, which ShowCurrentSkill uses.
    /// </summary>
    private IVikingData _currentData;

    /// <summary>
    /// The model instance currently shown, destroyed and replaced on every refresh.
    /// </summary>
    private GameObject m_dancingViking;

    private CEventSlot<IVikingData> m_onVikingDataSet = new CEventSlot<IVikingData>();
    public IEventRegister<IVikingData> OnVikingDataSet { get { return m_onVikingDataSet; } }

    private CEventSlot<IVikingData> m_onVikingDataChange = new CEventSlot<IVikingData>();
    public IEventRegister<IVikingData> OnVikingDataChange { get { return m_onVikingDataChange; } }

    private CEventSlot<GameObject> m_onDancingVikingCreated = new CEventSlot<GameObject>();
    public IEventRegister<GameObject> OnDancingVikingCreated { get { return m_onDancingVikingCreated; } }

    /// <summary>
    /// Builds a localized text from a symbol code, a label code and a count. For example,
    /// LABEL_PLUS_COUNTER with label "Life" and 12 gives "Life&lt;: 12". An unlisted notation gives
    /// an empty string.
    /// </summary>
    private static string GetNotation(EVikingStatNotation notation, string symbolCode, string labelCode, int counter)
    {
        var text = new StringBuilder();
        switch (notation)
        {
            case EVikingStatNotation.ONLY_ICONS:
                text.Append("<");
                text.Append(Utils.Repeat(symbolCode, counter));
                break;
            case EVikingStatNotation.LABEL_PLUS_ICONS:
                text.Append(labelCode);
                text.Append("<: ");
                text.Append(Utils.Repeat(symbolCode, counter));
                break;
            case EVikingStatNotation.ICON_PLUS_COUNTER:
                text.Append("<");
                text.Append(symbolCode);
                text.Append(' ');
                text.Append(counter);
                break;
            case EVikingStatNotation.LABEL_PLUS_COUNTER:
                text.Append(labelCode);
                text.Append("<: ");
                text.Append(counter);
                break;
            case EVikingStatNotation.VALUE:
                text.Append("<");
                text.Append(counter);
                break;
        }
        return text.ToString();
    }

    /// <summary>
    /// For example, CLASS_WITH_LEVEL with class code C and level 3 gives
    /// "ClassLevel&amp;C&amp;&lt;3". The coloured variants insert C followed by "Color" and the
    /// colour markup around the class.
    /// </summary>
    private static string GetNotation(EClassNotation notation, string classCode, int level)
    {
        var text = new StringBuilder();
        switch (notation)
        {
            case EClassNotation.ONLY_CLASS:
                text.Append(classCode);
                break;
            case EClassNotation.ONLY_COLORED_CLASS:
                text.Append(classCode);
                text.Append("Color");
                text.Append("<>");
                text.Append(classCode);
                text.Append("<^gFFFFFFFF>");
                break;
            case EClassNotation.CLASS_WITH_LEVEL:
                text.Append("ClassLevel&");
                text.Append(classCode);
                text.Append("&<");
                text.Append(level);
                break;
            case EClassNotation.COLORED_CLASS_WITH_LEVEL:
                text.Append("ClassLevel&");
                text.Append(classCode);
                text.Append("Color");
                text.Append("<>");
                text.Append(classCode);
                text.Append("<^gFFFFFFFF>");
                text.Append("&<");
                text.Append(level);
                break;
        }
        return text.ToString();
    }

    /// <summary>
    /// Fires the Jump trigger on the first Animator under the model; does nothing when no model
    /// exists.
    /// </summary>
    public void Shout()
    {
        if (m_dancingViking != null)
        {
            m_dancingViking.GetComponentInChildren<Animator>().SetTrigger("Jump");
        }
    }

    /// <summary>
    /// Compares the class against six CVikingParty classes in turn. Null data, or any class not
    /// among them, returns null.
    /// </summary>
    public static UnityEngine.Object GetDancingViking(IVikingData data)
    {
        UnityEngine.Object result = null;
        if (data == null)
            return null;

        if (CVikingParty.ShooterVikingClass.Equals(data.GetVikingClass()))
            result = Resources.Load("DancingVikings/DancingShooter");
        else
            if (CVikingParty.SneakyVikingClass.Equals(data.GetVikingClass()))
                result = Resources.Load("DancingVikings/DancingSneaky");
            else 
                if (CVikingParty.TankVikingClass.Equals(data.GetVikingClass()))
                    result = Resources.Load("DancingVikings/DancingTank");
                else
                    if (CVikingParty.SniperVikingClass.Equals(data.GetVikingClass()))
                        result = Resources.Load("DancingVikings/DancingSniper");
                    else
                        if (CVikingParty.MechanicVikingClass.Equals(data.GetVikingClass()))
                            result = Resources.Load("DancingVikings/DancingMechanic");
                        else
                            if (CVikingParty.BerzerkerVikingClass.Equals(data.GetVikingClass()))
                                result = Resources.Load("DancingVikings/DancingBerzerker");
        return result;
    }

    public static GameObject CreateDancingViking(IVikingData data, Vector3 pos)
    {
        return CreateDancingViking(data, pos, null, 0);
    }

	/// <summary>
	/// Returns null without instantiating when no prefab matches. The sort layer is applied only
	/// when given, and the order offset only when it is non-zero. Customization and the hat manager
	/// are set only if the model has them, and inactive children are included in the search.
	/// </summary>
	public static GameObject CreateDancingViking(IVikingData data, Vector3 pos, ESortLayers? sortLayer, int orderOffset)
	{
        UnityEngine.Object prefab = GetDancingViking(data);
        if (prefab == null)
            return null;

        GameObject dancingViking = (GameObject)Instantiate(prefab);

        if (sortLayer != null)
            dancingViking.ChangeSortLayers((ESortLayers)sortLayer);

        if (orderOffset != 0)
            dancingViking.AddSortingOrder(orderOffset);

        dancingViking.transform.position = pos;

        var customization = dancingViking.GetComponentInChildren<NewVikingCustomization>(true);

        if (customization != null)
            customization.SetData(data);

        var hatManager = dancingViking.GetComponentInChildren<HatViewManager>(true);

        if (hatManager != null)
            hatManager.SetViking(data);

        return dancingViking;
	}

    public static GameObject CreateDancingViking(IVikingData data, Transform t)
    {
        return CreateDancingViking(data, t, null, 0);
    }

    /// <summary>
    /// The world position is set before parenting, then the model is parented under t with its
    /// local scale and rotation reset.
    /// </summary>
    public static GameObject CreateDancingViking(IVikingData data, Transform t, ESortLayers? sortLayer, int orderOffset)
    {
        GameObject dancing = CreateDancingViking(data, t.position, sortLayer, orderOffset);

        if(dancing != null)
        {
            dancing.transform.parent = t;
            dancing.transform.localScale = Vector3.one;
            dancing.transform.localRotation = Quaternion.identity;
        }

        return dancing;
    }

    public void Set(int order)
    {
    }

    /// <summary>
    /// Clears the holo sprite and destroys the old model before creating a new one, so null data
    /// leaves neither behind.
    /// </summary>
    private void RefreshDancingViking(IVikingData data)
    {
        if (m_holoRenderer != null)
            m_holoRenderer.sprite = null;

        if (m_dancingViking)
            Destroy(m_dancingViking);

        if (data != null && m_vikingPosition != null)
        {
            // Keeps the model above the holo: with a holo order of 5 and an offset of 2, the
            // offset becomes 6, and it never decreases.
            if (m_holoRenderer != null)
                _orderOffset = Mathf.Max(_orderOffset, m_holoRenderer.sortingOrder + 1);

            m_dancingViking = CreateDancingViking(data, m_vikingPosition, m_vikingLayer, _orderOffset);

            if (m_dancingViking != null)
            {
                m_onDancingVikingCreated.Trigger(m_dancingViking);
            }

            if (m_holoRenderer != null)
            {
                IVikingParty party = PartyManager.Party;
                const string DANCING_VIKINGS = "DancingVikings/";

                string holoName = null;

                // The data is compared with party slots 0 to 4, and a later match overwrites an
                // earlier one. For example, a viking in slot 1 gets HoloCyan. Data in none of
                // these slots gets no holo.
                if (data.Equals(party.GetVikingData(0)))
                    holoName = "HoloBlue";

                if (data.Equals(party.GetVikingData(1)))
                    holoName = "HoloCyan";

                if (data.Equals(party.GetVikingData(2)))
                    holoName = "HoloGreen";

                if (data.Equals(party.GetVikingData(3)))
                    holoName = "HoloCyan";

                if (data.Equals(party.GetVikingData(4)))
                    holoName = "HoloBlue";


                if (holoName != null)
                {
                    m_holoRenderer.sprite = Utils.LoadUniqueSpriteFromResourses(DANCING_VIKINGS + holoName);
                }

            }
        }

        // Computed even when no model was made, so the null toggles always follow the data.
        bool notNull = data != null && !CVikingParty.NullVikingClass.Equals(data.GetVikingClass());

        foreach (GameObject go in m_deactivateGameObjectsWhenNull)
        {
            go.SetActive(notNull);
        }

        foreach (MonoBehaviour comp in m_deactivateBehavioursWhenNull)
        {
            comp.enabled = notNull;
        }

    }

    /// <summary>
    /// Stores the data for ShowCurrentSkill and rebuilds the model before filling any text.
    /// </summary>
    protected override void Set(IVikingData data)
    {
        _currentData = data;

        RefreshDancingViking(data);

        bool notNull = data != null && !CVikingParty.NullVikingClass.Equals(data.GetVikingClass());

        // This returns early, so only these four texts are cleared. Name, class, level and the
        // other fields keep their previous values, and OnVikingDataSet is not raised.
        if (!notNull)
        {
            if (m_xp != null)
                m_xp.SetLocalizedText(string.Empty);

            if (m_life != null)
                m_life.SetLocalizedText(string.Empty);

            if (m_mana != null)
                m_mana.SetLocalizedText(string.Empty);

            if (m_attackPower != null)
                m_attackPower.SetLocalizedText(string.Empty);

            return;
        }

        if (m_name)
        {
            m_name.text = data.Name;
            m_name.Commit();
        }

        if (m_class)
        {
            m_class.SetLocalizedText(GetNotation(m_classNotation, data.GetVikingClass().ToString(), data.CalculateLevel()));
        }

        if (m_level)
        {
            m_level.text = data.CalculateLevel().ToString();
            m_level.Commit();
        }

        if (m_upgradeIcon)
        {
            // The upgrade marker is visible only when the viking has positive upgrade credits.
            m_upgradeIcon.enabled = data.CalculateUpgradeCredits() > 0;
        }
        if (m_xp != null)
            m_xp.SetLocalizedText(string.Format("XpValue&<" + data.XP));

        if (m_levelBar)
        {
            // The clip width is CalculateLevelProgression() and the height is 1.
            m_levelBar.ClipRect = new Rect(0, 0, data.CalculateLevelProgression(), 1);
        }

        if (m_goldValue != null)
        {
            uint price = CStore.Evaluate(PartyManager.Party, data).GoldPrice;
            // The key prefix depends on whether the party can afford the viking: with 100 gold and
            // a price of 150 it is "GR", and with a price of 100 it is "GY".
            m_goldValue.SetLocalizedText((PartyManager.Party.Economy.Gold >= price ? "GY" : "GR") +
                "<>VikingPrice&<" + price);
        }

        if (m_life)
        {
            m_life.SetLocalizedText(GetNotation(m_statNotation, Utils.LifeSymbol, "Life", data.CalculateMaxLife()));
        }

        if (m_mana)
        {
            m_mana.SetLocalizedText(GetNotation(m_statNotation, Utils.ManaSymbol, "Mana", data.CalculateMaxEnergy()));
        }

        if (m_attackPower)
        {
            m_attackPower.SetLocalizedText(GetNotation(m_statNotation, Utils.AttackSymbol, "AttackPower", data.CalculateAttackPower()));
        }

        // Raised after all texts are set but before the skill icon updates.
        m_onVikingDataSet.Trigger(data);

        if (_skillIcon != null)
            _skillIcon.sprite = SpriteIconMananger.GetSkill(data);
    }

    /// <summary>
    /// Opens the skill help for the data last passed to Set.
    /// </summary>
    public void ShowCurrentSkill()
    {
        DescriptionPopUps.OpenSkillHelp(_currentData);
    }
}
