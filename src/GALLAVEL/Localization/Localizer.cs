/*
 * Binds a Unity Text component to a localization code: Relocalize resolves TextCode through
 * RosettaStone.Interpret and, when the result differs from the last one, writes it into the
 * attached Text and raises OnTextChanged. ExecuteInEditMode makes Start run in the editor too, and
 * TextLocalizer re-resolves whenever its serialized code is assigned.
 */
using UnityEngine;

using UnityEngine.UI;


namespace GALLAVEL.Localization
{
    [ExecuteInEditMode]
    public abstract class BaseTextLocalizer : AttachedComponent<Text>, ILocalizable
    {
        private string m_localizedText;

        private CEventSlot<string> _textChangedEvent = new CEventSlot<string>();

        public IEventRegister<string> OnTextChanged { get { return _textChangedEvent; } }

        public void Start()
        {
            Relocalize();
        }

        public void Relocalize()
        {
            var text = RosettaStone.Interpret(TextCode);
            // Comparing with the cached result means an unchanged translation neither rewrites the
            // Text nor fires the event.
            if (text != m_localizedText)
            {
                m_localizedText = text;
                if (Attached != null)
                {
                    Attached.text = text;
                    _textChangedEvent.Trigger(text);
                }
                else
                {
                    Debug.LogError("Cannot find Text");
                }
            }
        }

        public abstract string TextCode { get; set; }
    }


    [AddComponentMenu("GALLAVEL/Localization/TextLocalizer")]
    public class TextLocalizer : BaseTextLocalizer
    {
        [SerializeField]
        private string m_textCode = string.Empty;          

        public override string TextCode
        {
            get { return m_textCode; }
            set { m_textCode = value; Relocalize(); }
        }
    }
}
