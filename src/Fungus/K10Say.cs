/*
 * Shows one dialogue line whose text and voice clip are both looked up by the same text code. The
 * code is first turned into text by RosettaStone.Interpret. Active custom tag symbols are then
 * rewritten, and only after that are flowchart variables substituted, so the tag rules never touch
 * variable values. The resolved text goes to the active SayDialog with the matching VoiceOver
 * clip. The block continues through the callback the dialog invokes when it finishes. An optional
 * timer can stop the dialog early.
 */
using UnityEngine;
using System.Collections;
using Fungus;

namespace Fungus
{
    /// <summary>
    /// Writes text in a dialog object. When the writing has finished, execution will continue with the next command.
    /// </summary>
    [CommandInfo("GALLAVEL/Narrative", 
                 "K10Say", 
                 "Writes text in a dialog box.")]
    [AddComponentMenu("")]
    public class K10Say : Command 
    {
        /// <summary>
        /// When true, OnEnter starts AutoStop, which stops the active dialog after _exibitionTime
        /// seconds.
        /// </summary>
        public bool _limitedTime;

        /// <summary>
        /// Text code to write in the dialog box.
        /// </summary>
        public string _textCode = string.Empty;
        
        /// <summary>
        /// Time in seconds to display the text when the time is limited.
        /// </summary>
        public float _exibitionTime = 1f;
        
        /// <summary>
        /// Character that is speaking.
        /// </summary>
        [Tooltip("Character that is speaking")]
        public Character character;

        /// <summary>
        /// Portrait that represents speaking character.
        /// </summary>
        [Tooltip("Portrait that represents speaking character")]
        public Sprite portrait;

        /// <summary>
        /// Always show this Say text when the command is executed multiple times.
        /// </summary>
        [Tooltip("Always show this Say text when the command is executed multiple times")]
        public bool showAlways = true;

        /// <summary>
        /// Number of times to show this Say text when the command is executed multiple times.
        /// </summary>
        [Tooltip("Number of times to show this Say text when the command is executed multiple times")]
        public int showCount = 1;

        /// <summary>
        /// Type this text in the previous dialog box.
        /// </summary>
        [Tooltip("Type this text in the previous dialog box.")]
        public bool extendPrevious;

        /// <summary>
        /// Fade out the dialog box when writing has finished and not waiting for input.
        /// </summary>
        [Tooltip("Fade out the dialog box when writing has finished and not waiting for input.")]
        public bool fadeWhenDone = true;

        /// <summary>
        /// Wait for player to click before continuing.
        /// </summary>
        [Tooltip("Wait for player to click before continuing.")]
        public bool waitForClick = true;

        /// <summary>
        /// Sets the active Say dialog with a reference to a Say Dialog object in the scene.
        /// All story text will now display using this Say Dialog.
        /// </summary>
        [Tooltip("Sets the active Say dialog with a reference to a Say Dialog object in the scene. All story text will now display using this Say Dialog.")]
        public SayDialog setSayDialog;

        /// <summary>
        /// Counts the times the line was actually shown; skipped runs do not count. OnReset sets it
        /// back to zero.
        /// </summary>
        protected int executionCount;

        public override void OnEnter()
        {
            // With showAlways false and showCount 2, the first two runs show the line and the
            // third and later runs continue straight away.
            if (!showAlways && executionCount >= showCount)
            {
                Continue();
                return;
            }
            
            executionCount++;

            // Cache this say dialog for later
            if (setSayDialog != null)
            {
                // A dialog assigned here replaces the shared static active dialog, so later K10Say
                // commands without their own setSayDialog also write into it.
                SayDialog.activeSayDialog = setSayDialog;
            }

            SayDialog sayDialog = SayDialog.GetSayDialog();
            // With no dialog available, the command still counts as shown, because executionCount
            // was already incremented.
            if (sayDialog == null)
            {
                // No active Say dialog, so nothing to do
                Continue();
                return;
            }

            Flowchart flowchart = GetFlowchart();
            
            sayDialog.gameObject.SetActive(true);

            sayDialog.SetCharacter(character, flowchart);
            sayDialog.SetCharacterImage(portrait); 

            string text = GALLAVEL.Localization.RosettaStone.Interpret(_textCode);
            // Each tag's start symbol is always replaced. Its end symbol is replaced only when
            // both the end symbol and its replacement are non-empty.
            foreach (var ctag in CustomTag.activeCustomTags)
            {
                text = text.Replace(ctag.tagStartSymbol, ctag.replaceTagStartWith);
                if(ctag.tagEndSymbol != string.Empty && ctag.replaceTagEndWith != string.Empty) text = text.Replace(ctag.tagEndSymbol, ctag.replaceTagEndWith);
            }
            // Variables are substituted after the tag rewriting, so text coming from variables
            // keeps any tag symbols it contains.
            string fullText = flowchart.SubstituteVariables(text);

            // Voice lookup uses the raw text code, not the interpreted text. When no voice entry
            // exists, a null clip is passed to Say.
            IVoiceOver dialog = VoiceOver.GetDialog(_textCode);

            // Continue is passed as the completion callback, so the block only moves on when the
            // dialog reports it is done. Passing !extendPrevious makes a normal line clear the
            // previous text, while an extended line adds to it.
            sayDialog.Say(fullText, !extendPrevious, waitForClick, fadeWhenDone, dialog != null? dialog.Clip : null, () => Continue());

            if(_limitedTime) StartCoroutine(AutoStop(_exibitionTime));
        }

        private IEnumerator AutoStop(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            // The isExecuting check keeps the timer from stopping a later line's dialog once this
            // command has already moved on. The timer stops whichever dialog is active at that
            // moment, not necessarily the one captured in OnEnter.
            if (isExecuting)
                SayDialog.activeSayDialog.Stop();
        }
       
        public override string GetSummary()
        {
            string namePrefix = "";
            if (character != null)
            {
                namePrefix = character.nameText + ": ";
            }

            // The EXTEND prefix replaces the character name instead of being added to it, giving
            // for example EXTEND: "intro_01".
            if (extendPrevious)
            {
                namePrefix = "EXTEND: ";
            }

            return namePrefix + "\"" + _textCode + "\"";
        }
        
        public override Color GetButtonColor()
        {
            return new Color32(240, 200, 100, 255);
        }
        
        public override void OnReset()
        {
            executionCount = 0;
        }
    }
}
