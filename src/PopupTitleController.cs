/*
 * Sizes a popup title's background, additive layer and border to fit its localized text, and
 * colours the two background layers from paired colour tables. SetText sets the text and then
 * calls UpdateDimensions, which measures the text's child renderers and passes one target size to
 * SetDimensions for each sprite. SetDimensions converts that size into the sprite's own units.
 * ExecuteInEditMode makes the component also run in the editor.
 */
using UnityEngine;


[ExecuteInEditMode]
	
public class PopupTitleController : MonoBehaviour {
	[SerializeField]
	private tk2dSlicedSprite _background;
	[SerializeField]
	private tk2dSlicedSprite _additiveBackground;
	[SerializeField]
	private tk2dSlicedSprite _border;
	[SerializeField]
	private tk2dTextMesh _text;
	[SerializeField]
	private int _forceColor = -1;
	[SerializeField]
	private Vector2 _minSize = new Vector2(39.25F, 7.2F);
	[SerializeField]
	private Vector2 _borderSizeOfset = new Vector2(1F, 1F);
	[SerializeField]
	private Vector2 _margin = Vector2.right * 4F;

	/// <summary>
	/// Background colours, indexed by colour ID. Entry i pairs with entry i of K_ADDITIVE_COLOR, so
	/// both tables must stay in the same order as EPopupTitleColor.
	/// </summary>
	private static readonly Color[] K_BACK_COLOR = {
		new Color(40F/255F, 86F/255F, 143F/255F),
		new Color(210F/255F, 130F/255F, 0F/255F),
		new Color(64F/256F, 0F/255F, 0F/255F),

		new Color(16F/256F, 32F/256F, 64F/256F, 1F),
		new Color(135F/255F, 0F, 215F/255F),
		new Color(224F/256F, 96F/256F, 0F/255F),

		new Color(15F / 255F, 94F / 255F, 0F / 255F),
		new Color(16F / 256F, 16F / 256F, 0.188F),
		new Color(20F / 255F, 120F / 255F, 0F / 255F),
	};
	
	private static readonly Color[] K_ADDITIVE_COLOR = {

		new Color(113F / 255F, 255F / 255F, 255F / 255F),
		new Color(255F / 255F, 255F / 255F, 0F / 255F),
		new Color(255F / 255F, 64F / 256F, 64F / 256F),

		new Color(64F / 256F, 64F / 256F, 255F / 255F),
		new Color(255F / 255F, 255F / 255F, 0F / 255F),
		new Color(255F / 255F, 192F / 256F, 128F / 256F),

		new Color(125F / 255F, 255F / 255F, 125F / 255F),
		new Color(128F / 256F, 128F / 256F, 128F / 256F),
		
		new Color(55F / 255F, 255F / 255F, 55F / 255F),
	};

	/// <summary>
	/// The enum is cast straight to an index, so its numeric values must match the table positions.
	/// </summary>
	public void SetColor(EPopupTitleColor colorID)
    {
		SetColor ((int)colorID);
    }
	
	public void SetColor(int colorID) {
		// An ID that is negative or past the end of either table is ignored, and the current
		// colours stay as they were.
		if (colorID >= 0 && colorID < K_BACK_COLOR.Length && colorID < K_ADDITIVE_COLOR.Length) {
			_background.color = K_BACK_COLOR[colorID];
			_additiveBackground.color = K_ADDITIVE_COLOR[colorID];
			_forceColor = -1;
		}
	}
	
	public void SetText(string textCode) {
		if (_text == null) {
			// Looks up the text mesh lazily when none is assigned. If none is found, the text is
			// left unset but the sprites are still resized.
			_text = GetComponentInChildren<tk2dTextMesh >();
		}
		if (_text != null) {
			_text.SetLocalizedText(textCode);
		} 
		UpdateDimensions();
	}
	
	private void UpdateDimensions() {
		 if ( _text == null ) {
			return;
		}
		// Starts from inverted extremes so the first renderer sets the bounds. With no child
		// renderers the width comes out negative infinite, and the minimum size below wins.
		Vector2 min = Vector2.one * float.MaxValue;
		Vector2 max = Vector2.one * float.MinValue;
		foreach(var renderer in _text.GetComponentsInChildren<Renderer>()) {
			min.x = Mathf.Min( min.x, renderer.bounds.min.x );
			min.y = Mathf.Min( min.y, renderer.bounds.min.y );
			max.x = Mathf.Max( max.x, renderer.bounds.max.x );
			max.y = Mathf.Max( max.y, renderer.bounds.max.y );
		}

		// Example at lossy scale 1 with margin (4,0): text bounds 2 by 0.3 give (2*32+4, 0.3*32) =
		// (68, 9.6).
		Vector2 localDim = (max - min) * 32F + Vector2.Scale(_margin, transform.lossyScale);
		// Never smaller than _minSize. With the example above and a minimum of (39.25, 7.2), the
		// result stays (68, 9.6).
		Vector2 globalDim = Vector2.Max(Vector2.Scale(_minSize, transform.lossyScale), localDim);

		SetDimensions(_background, globalDim);
		SetDimensions(_additiveBackground, globalDim);
		// The border grows by _borderSizeOfset, e.g. (68, 9.6) becomes (69, 10.6).
		SetDimensions(_border, globalDim + Vector2.Scale(_borderSizeOfset, _border.transform.lossyScale));


		
	}

	/// <summary>
	/// Divides the target size by the sprite's own scale times its lossy scale, so the drawn size
	/// matches the target. With a total scale of (2, 2), a target of (68, 9.6) becomes dimensions
	/// (34, 4.8).
	/// </summary>
	private void SetDimensions(tk2dSlicedSprite sprite, Vector2 dim) {
		Vector2 totalScale = Vector2.Scale(sprite.scale , sprite.transform.lossyScale);
		Vector2 area = totalScale;
		area.x = 1F / totalScale.x;
		area.y = 1F / totalScale.y;

		sprite.dimensions = Vector2.Scale(dim, area);
		
	}
}
