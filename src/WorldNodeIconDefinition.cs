/*
 * Holds a colour set for each world map node icon type plus a bright cycle value, and picks the
 * colour set that matches an ELevelIconType.
 */
using UnityEngine;

/// <summary>
/// Serializable, so each colour pair is edited inline inside WorldNodeIconDefinition in the Unity
/// inspector.
/// </summary>
[System.Serializable]
public class WorldNodeIconColorDefinition {
    [SerializeField] private Color _baseColor;
    [SerializeField] private Color _baseAdditiveColor;

    public Color BaseColor {
        get {
            return _baseColor;
        }
    }
    public Color BaseAdditiveColor {
        get {
            return _baseAdditiveColor;
        }
    }
}

public class WorldNodeIconDefinition: MonoBehaviour {
    [SerializeField] private WorldNodeIconColorDefinition _normal;
    [SerializeField] private WorldNodeIconColorDefinition _hidden;
    [SerializeField] private WorldNodeIconColorDefinition _superHidden;
    [SerializeField] private WorldNodeIconColorDefinition _optional;
    [SerializeField] private WorldNodeIconColorDefinition _store;
    [SerializeField] private WorldNodeIconColorDefinition _tavern;
    [SerializeField] private WorldNodeIconColorDefinition _world;
    [SerializeField] private WorldNodeIconColorDefinition _valhalla;

    /// <summary>
    /// BrightCycleTime returns this value unchanged; it is 3 unless set in the inspector.
    /// </summary>
    [SerializeField] private float _brightCycleSpeed = 3;

    public float BrightCycleTime {
        get { return _brightCycleSpeed; }
    }

    /// <summary>
    /// NORMAL has no case and falls to default, as does any value outside the enum, so casting 99
    /// to ELevelIconType also returns _normal.
    /// </summary>
    public WorldNodeIconColorDefinition GetSkin(ELevelIconType nodeType) {
        switch (nodeType) {
            case ELevelIconType.HIDDEN: return _hidden;
            case ELevelIconType.SUPER_HIDDEN: return _superHidden;
            case ELevelIconType.OPTIONAL: return _optional;
            case ELevelIconType.STORE: return _store;
            case ELevelIconType.TAVERN: return _tavern;
            case ELevelIconType.OTHER_WORLD: return _world;
            case ELevelIconType.VALHALLA: return _valhalla;
            default: return _normal;
        }
    }
}
