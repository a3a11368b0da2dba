// Stand-in for NGUI's UISprite: a widget showing an atlas sprite; only its color is kept.
using UnityEngine;

public class UISprite : UIWidget
{
}
