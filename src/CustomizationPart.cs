/*
 * Tags a sprite with the viking part it represents and passes a tinted base color to its
 * SpriteColorControl. It does nothing if the object has no SpriteRenderer.
 */
using UnityEngine;

public class CustomizationPart : MonoBehaviour 
{
	[SerializeField]
    private EVikingCutomizationPart _part;

	public EVikingCutomizationPart Part
	{
		get { return _part;}
	}

	public void SetColorData(Color colorData)
	{

		SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		if(spriteRenderer == null)
			return;

		if(_part == EVikingCutomizationPart.Hat || _part == EVikingCutomizationPart.Alternate)
		{
			// Hat and Alternate parts get the color at one third brightness, with alpha left as
			// given; for example (0.9, 0.6, 0.3) becomes about (0.3, 0.2, 0.1).
			float c = 0.33333f;
			colorData.r *= c;
			colorData.g *= c;
			colorData.b *= c;
		}

		SpriteColorControl.Get(spriteRenderer).SetBaseVikingColor(colorData);
	}

}
