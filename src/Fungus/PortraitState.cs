/*
 * Value type holding a portrait's display state. As a struct it is copied on assignment, so
 * editing a copy leaves the source unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fungus
{
    /// <summary>
    /// Structure containing the current state of a character portrait.
    /// </summary>
    public struct PortraitState
    {
        public bool onScreen;
        public bool dimmed;
        public DisplayType display;
        public Sprite portrait;
        public RectTransform position;
        public FacingDirection facing;
        public Image portraitImage;
    }
}
