/*
 * Static localization table. Culture names come from the TextAssets under Resources/Localizations;
 * the current culture's asset is deserialized by SerializationAdapter into a dictionary of
 * upper-case codes to texts. Setup is lazy: the first call to Data, Contains, Count or
 * InterpretAll runs CheckData, which applies the culture saved in PlayerPrefs. ChangeCulture saves
 * the choice, reloads the texts and calls Relocalize on every ILocalizable in the scene. Interpret
 * and InterpretAll turn a text code into display text: parentheses group sub-codes, '&' adds
 * format parameters, and angle brackets mark literal text.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALLAVEL.Localization
{
    public class RosettaStone
    {
        public const string LOCALIZATION_RESOURCES_DIRECTORY = "Localizations/";
        const string DEFAULT_CULTURE = "en";

        public const string NOT_FINDED_ERROR = "TNF";
        /// <summary>
        /// Upper-cased codes that GetText failed to find; ExposeNotFinded logs them.
        /// </summary>
        private static HashSet<string> NOT_FINDED_DEBUG = new HashSet<string>();
        
        /// <summary>
        /// Maps each looked-up text to the set of users registered for it through RegisterDebug;
        /// the HashSet keeps each user once.
        /// </summary>
        public static Dictionary<string, HashSet<string> > m_debug = new Dictionary<string, HashSet<string> >();

        /// <summary>
        /// Tokenizes textCode the same way InterpretAll does. Segments outside angle brackets are
        /// looked up with GetText and recorded, and segments inside brackets are skipped. For
        /// example, "A&lt;x&gt;B" records the texts of A and B for user.
        /// </summary>
        public static void RegisterDebug(string textCode, string user)
        {
            if(textCode.Length>0)
            {
                int begin = 0;
                int end = 0;
                bool searchValue = true;
                for(; end<textCode.Length; ++end)
                {
                    if(textCode[end]=='<')
                    {
                        if(begin!=end)
                            AddDebug(GetText(textCode.Substring(begin, end-begin))
                                     , user);
                        begin = end+1;
                        searchValue = false;
                    }
                    if(textCode[end]=='>')
                    {
                        begin = end+1;
                        searchValue = true;
                    }
                }
                // After the loop, end is one past the last index. Stepping back lets the tail
                // after the final bracket be recorded, unless the code ends with a bracket or is
                // still inside one.
                --end;
                if(searchValue && (textCode[end]!='>') && (textCode[end]!='<'))
                        AddDebug(GetText(textCode.Substring(begin, end-begin+1))
                                 , user);
            }
        }

        static void AddDebug(string code, string user)
        {
            if(!m_debug.ContainsKey(code))
                m_debug[code] = new HashSet<string>();
            m_debug[code].Add(user);
        }
        private static Dictionary<string, string> _texts = new Dictionary<string, string>();

        /// <summary>
        /// Culture names taken from asset names; null until the first CheckCultureFiles.
        /// </summary>
        private static List<string> s_supportedLanguage;

        public static int CurrentCultureID
        {
            get
            {
                // This is -1 when the current culture has no file, for example when no culture
                // assets exist.
                return PossibleCultures.IndexOf(CurrentCulture);
            }
        }

        private static string _currentCulture = null;
        public static string CurrentCulture
        {
            get
            {
                return _currentCulture ?? DEFAULT_CULTURE;
            }
        }

        public static IEnumerable<KeyValuePair<string, string>> Data
        {
            get
            {
                CheckData();
                return _texts;
            }
        }

        public static void ChangeCulture(int cultureID)
        {
            // Out-of-range IDs are ignored, which leaves the culture and the texts unchanged.
            if (cultureID >= 0 && cultureID < PossibleCultures.Count)
            {
                ChangeCulture(PossibleCultures[cultureID]);
            }
        }
        public static void ChangeCulture(string newCulture)
        {
            CheckCultureFiles();

            _currentCulture = newCulture;
            
            // A null or unknown name falls back to SetDeafultCulture. That uses "en" if such a
            // file exists, otherwise the first file found; with no files at all, the given value
            // stays.
            if(_currentCulture == null || !PossibleCultures.Contains(_currentCulture))
            {
                SetDeafultCulture();
            }

            // Saved so that CheckData restores it on the next run.
            PlayerPrefs.SetString("CULTURE", _currentCulture);
            ReloadTexts();
            Refresh();
        }

        public static void Refresh()
        {
            // Visits every loaded object Unity returns and relocalizes those that implement
            // ILocalizable. Inactive objects are not returned by FindObjectsOfType.
            UnityEngine.Object[] objs = GameObject.FindObjectsOfType(typeof(UnityEngine.Object));
            foreach (UnityEngine.Object obj in objs)
            {
                ILocalizable localized = obj as ILocalizable;
                if(localized != null)
                    localized.Relocalize();
            }
        }

        static void CheckData()
        {
            // Only runs setup while no culture has been set. A missing PlayerPrefs key reads as an
            // empty string, which matches no culture file, so the default culture is chosen.
            if (_currentCulture == null)
            {
                string culture = PlayerPrefs.GetString("CULTURE");
				ChangeCulture (culture);
            }

        }

        public static bool Contains(string str)
        {
            CheckData();

            if (_texts == null)
                return false;

            // Keys are stored upper-case, so the check ignores the case of str.
            return _texts.ContainsKey(str.ToUpper());
        }

        /// <summary>
        /// Splits textCode at top-level parentheses, with innerIt counting depth so nested pairs
        /// stay in one group. Text outside groups goes to InterpretAll, and each group's content is
        /// interpreted recursively. For example, "A(B(C))D" gives InterpretAll("A") +
        /// Interpret("B(C)") + InterpretAll("D").
        /// </summary>
        public static string Interpret(string textCode)
        {
            System.Text.StringBuilder strBuilder = new StringBuilder();
            int begin = 0;
            int innerIt = 0;
            for(int it = 0; it<textCode.Length; ++it)
            {
                if(textCode[it]=='(')
                {
                    if(begin!=it && innerIt==0)
                        strBuilder.Append(InterpretAll(textCode.Substring(begin, it-begin)));
                    if(innerIt==0)
                        begin = it+1;
                    ++innerIt;
                }
                if(textCode[it]==')')
                {
                    --innerIt;
                    if(innerIt==0)
                    {
                        strBuilder.Append(Interpret(textCode.Substring(begin, it-begin)));
                        begin = it+1;
                    }
                }
            }
            // Appends any tail after the last top-level group. An empty textCode yields an empty
            // string.
            if(begin < textCode.Length)
                strBuilder.Append(InterpretAll(textCode.Substring(begin, textCode.Length-begin)));
            return strBuilder.ToString();
        }

        public static string InterpretAll(string textCode, params string[] textParams)
        {
            // Everything after the first '&' becomes a parameter, placed ahead of any textParams
            // passed in; the part before it is the code itself.
            string[] extentedCodes = textCode.Split('&');        

            if (extentedCodes.Length > 1)
            {
                textCode = extentedCodes[0];                
                
                List<string> codes = extentedCodes.ToList<string>();

                codes.RemoveAt(0);
                codes.AddRange(textParams);
                textParams = codes.ToArray();
            }
            
            CheckData();

            var textBuilder = new System.Text.StringBuilder();
            
            // Segments outside angle brackets are keys resolved by GetText, and segments inside
            // are copied as literal text. For example, "TITLE<: >NAME" yields the text of TITLE,
            // then ": ", then the text of NAME. An empty code produces an empty format string.
            if(textCode.Length>0)
            {
                int begin = 0;
                int end = 0;
                bool searchValue = true;
                for(; end<textCode.Length; ++end)
                {
                    if(textCode[end]=='<')
                    {
                        if(begin!=end)
                            textBuilder.Append(GetText(textCode.Substring(begin, end-begin)));
                        begin = end+1;
                        searchValue = false;
                    }
                    if(textCode[end]=='>')
                    {
                        if(begin!=end)
                            textBuilder.Append(textCode.Substring(begin, end-begin));
                        begin = end+1;
                        searchValue = true;
                    }
                }
                --end;
                // A code ending in a bracket has no tail. Otherwise the tail is a key or a
                // literal, depending on whether a '<' is still open.
                if(textCode[end]!='>' && textCode[end]!='<')
                {
                    if(searchValue)
                        textBuilder.Append(GetText(textCode.Substring(begin, end-begin+1)));
                    else
                        textBuilder.Append(textCode.Substring(begin, end-begin+1));
                }
            }

            string result = String.Empty;

            // The assembled text is a format string whose {n} items take the parameters, each
            // resolved through Interpret. If GREET holds "Hi {0}", then "GREET&PLAYER" gives "Hi "
            // followed by the text of PLAYER. String.Format throws FormatException when an item's
            // index exceeds the number of parameters.
            result = String.Format(
                textBuilder.ToString(),
                (from s in textParams select RosettaStone.Interpret(s)).ToArray());

            return result;
        }

        public static void ExposeNotFinded()
        {
            string str = String.Empty;
            foreach(string code in NOT_FINDED_DEBUG)
                str += code + ", ";
            Debug.LogError("Not Finded(es): { " + str + "}");
        }

        public static int Count(string code)
        {
            CheckData();
            code = code.ToUpper();
            int result = 0;
            // Counts consecutive numbered keys starting at 0. With CODE0 and CODE1 present but not
            // CODE2, the result is 2.
            while(_texts.ContainsKey(code+result))
                ++result;
            return result;
        }

        public static string GetText(string code)
        {
            // Missing codes are recorded and returned as "TNF:(CODE)" so they are visible on
            // screen. GetText reads _texts without calling CheckData itself.
            code = code.ToUpper();
            string result;
            if(_texts.TryGetValue(code, out result))
            {
                return result;
            }
            else
            {
                NOT_FINDED_DEBUG.Add(code);
                return NOT_FINDED_ERROR + String.Format(":({0})", code);
            }
        }

         public static void CheckCultureFiles()
         {
            if (s_supportedLanguage == null)
            {
                ReloadSuppotedCultures();
            }
         }

         public static void ReloadSuppotedCultures()
         {
            Debug.Log("ReloadSuppotedCultures");

            // The list object is reused on reload, so references returned earlier by
            // PossibleCultures see the new contents.
            if (s_supportedLanguage == null)
            {
                s_supportedLanguage = new List<string>();
            }
            else
            {
                s_supportedLanguage.Clear();
            }

             // Each TextAsset directly under the Resources/Localizations folder is one culture,
             // named by its asset name.
             var all = Resources.LoadAll<TextAsset>(LOCALIZATION_RESOURCES_DIRECTORY);
            StringBuilder builder = new StringBuilder("Supported Cultures: ");
             for(int it = 0; it<all.Length; ++it)
             {                 
                 var asset = all[it];
                 s_supportedLanguage.Add(asset.name);
                 builder.Append(asset.name + (it + 1 < all.Length ? ", " : string.Empty));                 
             }

            Debug.Log(builder.ToString());

            // A current culture with no file, or no culture chosen yet, is replaced by the
            // default, and all localizables are refreshed.
            if (!s_supportedLanguage.Contains(_currentCulture))
            {
                SetDeafultCulture();
                Refresh();
            }
        }

        private static void SetDeafultCulture()
        {
            if (s_supportedLanguage.Contains(DEFAULT_CULTURE))
            {
                _currentCulture = DEFAULT_CULTURE;
            }
            else if (s_supportedLanguage.Count > 0)
            {
                _currentCulture = s_supportedLanguage[0];
            }
        }

        public static List<string> PossibleCultures
        {
            get
            {
                CheckCultureFiles();
                return s_supportedLanguage;
            }
        }

        public static void ReloadTexts()
        {
            CheckCultureFiles();
            _texts.Clear();

            // CurrentCulture yields "en" while no culture is set.
            string resoucePath = LOCALIZATION_RESOURCES_DIRECTORY + CurrentCulture;
            Debug.Log("Load " + resoucePath);
            var sizeData = Resources.Load<TextAsset>(resoucePath);

           // The table is replaced wholesale by the dictionary deserialized from the asset bytes.
           _texts = SerializationAdapter.Deserialize(sizeData.bytes);
        }
    }
}
