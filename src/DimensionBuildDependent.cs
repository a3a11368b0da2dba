/*
 * Sets the sibling tk2d sliced sprite's dimensions once, at Start; Dimensions returns only
 * _pcDimensions, so that is the size applied on every platform.
 */
using UnityEngine;


/// <summary>
/// Builds a dimension tk2d sprite according to platform
/// </summary>
[ExecuteInEditMode]
public class DimensionBuildDependent : MonoBehaviour
{

	[SerializeField]private Vector2 _pcDimensions = new Vector2(1550, 1054);
	[SerializeField]private Vector2 _mobileDimensions = new Vector2(1550, 1054);

	private Vector2 Dimensions { get { return _pcDimensions; }	}

	void Start ()
	{
		tk2dSlicedSprite sprite = GetComponent<tk2dSlicedSprite>();
		sprite.dimensions = Dimensions;
	}
}
