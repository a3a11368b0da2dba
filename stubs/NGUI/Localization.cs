// Stand-in for NGUI's Localization component: keeps the known language assets and the current language.
using UnityEngine;

/// <summary>
/// Setting currentLanguage only stores the name in this stub, whereas NGUI's Localization also
/// loads that language's text and tells localized widgets to refresh.
/// </summary>
public class Localization : MonoBehaviour
{
    private static Localization s_instance;

    public TextAsset[] languages;

    [SerializeField]
    private string m_language;

    public static Localization instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("_Localization");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<Localization>();
            }
            return s_instance;
        }
    }

    public string currentLanguage
    {
        get
        {
            if (string.IsNullOrEmpty(m_language) && languages != null && languages.Length > 0 && languages[0] != null)
            {
                return languages[0].name;
            }
            return m_language;
        }
        set { m_language = value; }
    }

    void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }
        else if (s_instance != this)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }
}
