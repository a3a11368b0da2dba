using UnityEngine;

[System.Serializable]
public class LineRendererStyleBlend: ILineRendererStyle
{
    private const float K_SIDE_ANIM = 0.5f;
    private const float K_EASY_POWER = 3f/4f;

    private float _blendTime = 1f;          //Animation time for any change in the line appeareance (color, scale and material)

    private ILineRendererStyle _from;       //From which style it is blendig
    private ILineRendererStyle _to;         //To which style it is blendig
    private float _accTime;                 //Accumulator of time in which the line has been blending, used to defined how far the blending has arrived
    
    private Material _pathMaterial;         //Current blending material
    private Color _originColor = Color.white;      //Current color at the start of the path
    private Color _destinationColor = Color.white; //Current color at the end of the path
    private float _originScale;             //Current width at the start of the path
    private float _destinationScale;        //Current width at the end of the path
    
    
    /// <summary>
    /// Creates an instance of LineRendererStyleBlend that does not blend, hence without proper effect.
    /// </summary>
    public LineRendererStyleBlend():this(new NullPathStyle())
    {
    }
    
    public LineRendererStyleBlend(ILineRendererStyle fromStyle):this(fromStyle, fromStyle)
    {
        _accTime = _blendTime;
    }
    
    public LineRendererStyleBlend(ILineRendererStyle fromStyle, ILineRendererStyle toStyle, float delay):this(fromStyle, toStyle)
    {
        _blendTime = delay;
    }
    
    public LineRendererStyleBlend(ILineRendererStyle fromStyle, ILineRendererStyle toStyle)
    {
        _from = fromStyle;
        _to = toStyle;
        _pathMaterial = _from.PathMaterial;
        _originScale = _from.OriginScale;
        _destinationScale = _from.DestinationScale;
        _originColor = _from.OriginColor;
        _destinationColor = _from.DestinationColor;
    }
    
    #region ILineRendererStyle implementation
    public Material PathMaterial { get { return _pathMaterial; } }
    public float OriginScale { get { return _originScale; } }
    public float DestinationScale { get { return _destinationScale; } }
    public Color OriginColor { get { return _originColor; } }
    public Color DestinationColor { get { return _destinationColor; } }
    #endregion
    
    /// <summary>
    /// Checks wether or not the this style style is blending.
    /// Hence, if it is still doing an animation, is still blending. 
    /// If it already arrived to the ending style is no longer blending.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is blending; otherwise, <c>false</c>.
    /// </value>
    public bool IsBlending {
        get { return _accTime < _blendTime; }
    }
    
    /// <summary>
    /// Updates the current instance. Therefore, the style will move one step further to the blending animation. That is to set the appropiate colors, widths and materials,
    /// according to its blending time and how far the animation has been played yet.
    /// </summary>
    /// <param name='delta'>
    /// Delta.
    /// </param>
    public void Update(float delta)
    {
        if (!IsBlending) {
            //EndBlending condition
            UpdateBlend(1f);
            return;
        }
        
        //Update the ammount of time that has been blending
        _accTime += delta;
        if (_accTime >= _blendTime) {
            //Avoid acc time to grow more that blending time.
            _accTime = _blendTime;
        }
        
        //Update appearance according to the percentage that has been blending yet.
        float percToEnd = _accTime / _blendTime;
        UpdateBlend(FloatAnimator.EasyInEasyOut(percToEnd, K_EASY_POWER));
    }
    
    /// <summary>
    /// Creates one step of the animation (blending appeareance). Hence, sets to its local variables the appropiate colors, 
    /// scales and material of the blending animation, according to the percent of animation that must have completed yet.
    /// </summary>
    /// <param name='percentage'>
    /// Percentage of the animation yet to be played, also equivalent to value of the animation according to percentage.
    /// </param>
    private void UpdateBlend(float percentage)
    {
        //Set to 1 the percentage when greater than 1
        float perOriginColor = Mathf.Clamp01(percentage / K_SIDE_ANIM);
        float perDestinationColor = Mathf.Clamp01((percentage-K_SIDE_ANIM) / K_SIDE_ANIM);
        
        //Calc all the current apperance values
        _originColor = Color.Lerp(_from.OriginColor, _to.OriginColor, perOriginColor);
        _destinationColor = Color.Lerp(_from.DestinationColor, _to.DestinationColor, perDestinationColor);
        _originScale = Mathf.Lerp(_from.OriginScale, _to.OriginScale, perOriginColor);
        _destinationScale = Mathf.Lerp(_from.DestinationScale, _to.DestinationScale, perDestinationColor);
        _pathMaterial = (percentage < K_SIDE_ANIM ? _from : _to).PathMaterial;
    }
}
