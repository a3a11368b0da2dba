/*
 * Draws one world-map path between two nodes as a line renderer that follows a cubic Bezier curve.
 * The view enumerates its own control points, and Curve wraps that enumeration in a Bezier built
 * once on first use. Each LateUpdateLogic call, while nothing holds BlockAnimation, asks the
 * parent world's path skin for the style of the path's current state and blends toward it from the
 * previous style. It then resamples the curve into _precision vertices and, when the progression
 * state changes during a blend, sends a particle effect along the curve. The two semaphores are
 * static, so every path view shares them.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class WorldPathView : MonoBehaviour, IEnumerable<Vector3>
{
    [SerializeField]
    WorldInstance _world;
    [SerializeField]
    WorldPath _data;

    [SerializeField]
    LineRenderer _line;
    Bezier _pathBezier;
    ParticleSystem _particles;
    ILineRendererStyle _style;
    LineRendererStyleBlend _blend;

    /// <summary>
    /// Last progression state seen for this path's origin and destination; a difference from the
    /// live state starts the particle run.
    /// </summary>
    int? _styleID;
    TransformBezier _tb;
    
    const float PARTICLES_ANIM_TIME = 0.75f;
    float _particlesAnim                = 0;

    [SerializeField, Range(-180, 180)]  float _originControlAngle       = 40;
    [SerializeField, Range(0, 2)]       float _originControlDist        = 0.33333f;
    [SerializeField, Range(1, 40)]		int _precision 		            = 15;
    [SerializeField, Range(0.01f, 2)]   float _originScale              = 0.025f;

    [Range(-180, 180)]					[SerializeField]    float _destinationControlAngle  = 40;
    [Range(0, 2)]						[SerializeField]    float _destinationControlDist   = 0.33333f;
    [Range(0.01f, 2)]					[SerializeField]    float _destinationScale         = 0.025f;

    public WorldPath DataSource 
    {
        set
        { 
            _data = value; 
        }
    }

    /// <summary>
    /// Yields only the start point when there is no destination; otherwise four points: the origin,
    /// a control point _originControlDist of the span away and rotated by _originControlAngle about
    /// Z, a matching point back from the destination, and the destination. Example: origin (0,0,0),
    /// destination (3,0,0), both angles 0 and distances 1/3, gives (1,0,0) and (2,0,0), a straight
    /// line.
    /// </summary>
    IEnumerator<Vector3> IEnumerable<Vector3>.GetEnumerator()
    {
        // Falls back to this object's own position when no origin node is set.
        Vector3 origin = transform.position;
        if(_data != null && _data.Origin != null)
        {
            origin = _data.Origin.transform.position;
        }
        yield return origin;
        if(_data != null && _data.Destination != null)
        {
            var destination = _data.Destination.transform.position;

            var dir = destination - origin;

            var rotO = Quaternion.Euler(0, 0, _originControlAngle);
            var rotD = Quaternion.Euler(0, 0, _destinationControlAngle); 

            yield return origin + rotO * dir * _originControlDist;
            // With equal distances the two control points are symmetric about the midpoint of
            // origin and destination.
            yield return destination - rotD * dir * _destinationControlDist;
            yield return destination;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return ((IEnumerable<Vector3>)this).GetEnumerator();
    }

    // Semaphore to acknowledge the path is animating.
    static Semaphore IS_ANIMATING		= new Semaphore();
    
    // Semaphore to Prevent or enable animation of path.
    static Semaphore BLOCK_ANIMATION	= new Semaphore();

    // Block path animation.
    public static ISemaphore BlockAnimation	{ get { return BLOCK_ANIMATION; }}

    // Is path animating.
    public static bool IsAnimating { get{ return !IS_ANIMATING.Free; } }

    // Returns this object's world parent.
    WorldInstance World 
    { 
        get 
        {
            // A serialized world takes precedence; otherwise the nearest WorldInstance among the
            // parents is found once and cached.
            if(_world == null)
            {
                _world = GetComponentInParent<WorldInstance>();
            }
            return _world;
        }
    }

    // Returns attached Line renderer.
    LineRenderer Line 
    { 
        get 
        {
            // Guarantees a renderer: reuses an attached one, adds one if there is none, and gives
            // it the grey map material whenever it has none.
            if(_line == null)
            {
                _line = GetComponent<LineRenderer>();
            }
            if(_line == null)
            {
                _line = gameObject.AddComponent<LineRenderer>();
                _line.sharedMaterial = Resources.Load<Material>("Materials/MapPathGrey");
            }
            if(_line.sharedMaterial == null)
            {
                _line.sharedMaterial = Resources.Load<Material>("Materials/MapPathGrey");
            }
            return _line;
        } 
    }

    // Initialize blends and styles.
    void Start()
    {
        var world = World;
        if(world != null)
        {
            // The blend is created here only if none exists yet; the state is recorded so a later
            // change can be detected.
            var style = world.PathSkin.GetInitialStyle(_data.Origin, _data.Destination, _data.PathType);
            if(_blend == null)
            {
                _blend = new LineRendererStyleBlend(style);
            }
            _style = style; 
            _styleID = PartyManager.Party.Progression.LastState(_data.Origin, _data.Destination);
        }
    }

    // Returns path bezier interpolating the path control points.
    public Bezier Curve 
    {
        get
        {
            if(_pathBezier == null)
            {
                _pathBezier = new Bezier(this);
            }
            return _pathBezier;
        }
    }

    // Draw path bezier.
    void OnDrawGizmos()
    {
        Curve.OnDrawGizmos(true, 10);
    }

    // Release semaphore upon Game object disabling.
    void OnDisable()
    {
        // Releases this view's hold so a disabled path stops counting toward IsAnimating.
        IS_ANIMATING.Release(this);
    }

    // Updates path curve and particles late.
    public void LateUpdateLogic()
    {
        var line    = Line;
        var bezier  = Curve;

        if(!_styleID.HasValue)
        {
            // Start leaves this null when it found no parent world, so the state is fetched on
            // first use.
            _styleID = PartyManager.Party.Progression.LastState(_data.Origin, _data.Destination);
        }

        // Update curve only if it has to and if world animations allow it.
        if(line != null && bezier != null && BLOCK_ANIMATION.Free)
        {
            line.SetVertexCount(_precision);
            var world = World;
            if(world != null)
            {
                var style = world.PathSkin.GetStyleNotNull(_data.Origin, _data.Destination, _data.PathType);
                if(_blend == null) 
                {
                    _blend = new LineRendererStyleBlend(style);
                }
                // Styles are compared by reference; a new blend starts from the current, possibly
                // half-finished, blend so the transition continues smoothly.
                if( _style != style) 
                {
                    _blend = new LineRendererStyleBlend(_blend, style);
                }

                _style = style;
                _blend.Update(Time.deltaTime);

                // For a uniform scale s the magnitude is s times the square root of 3: scale 1
                // gives about 1.732, so an end width of 0.025 becomes about 0.043.
                float scale = transform.lossyScale.magnitude;

                _blend.Apply(line, scale * _originScale, scale * _destinationScale);

                // If changed state then play particle effect.
                if(_blend.IsBlending)
                {
                    // Held for as long as any blend is running, which is what IsAnimating reports.
                    IS_ANIMATING.BlockButDoNotIncrease(this);

                    int st = PartyManager.Party.Progression.LastState(_data.Origin, _data.Destination);
                    if(_styleID != st)
                    {
                        _styleID = st;
                        // A new effect is spawned only if no earlier one is still travelling; the
                        // timer is reset only then.
                        if(_particles == null)
                        {
                            GameObject part = Resources.Load<GameObject>("NewFX/WorldMapPathFX");
                            if(part != null)
                            {
                                var partGO = GameObject.Instantiate(part) as GameObject;
                                _particles = partGO.GetComponentInChildren<ParticleSystem>();
                                
                            }
                            _particlesAnim = 0;
                        }
                    }
                }
                else
                {
                    IS_ANIMATING.Release(this);
                }
            }
            if(_particles != null)
            {
                _particlesAnim += Time.deltaTime;
                // Position along the curve is elapsed time over 0.75 seconds, clamped to 1: after
                // 0.375 seconds the effect sits at t = 0.5.
                _particles.transform.position = bezier.GetPoint(Mathf.Clamp01(_particlesAnim/PARTICLES_ANIM_TIME));
                if(_particlesAnim >= PARTICLES_ANIM_TIME)
                {
                    _particles.Stop();
                    // Emission stops first and the object is destroyed after the particles'
                    // lifetime, so particles already emitted can fade out.
                    var delay = _particles.gameObject.AddComponent<DelayedDestroy>();
                    delay._life = _particles.startLifetime;
                    _particles = null;
                }
            }

            // Update all points.
            for(int i = 0; i < _precision; i++)
            {
                // Samples t = i/(_precision-1), so both ends are included: with 15 points t steps
                // by 1/14 from 0 to 1.
                line.SetPosition(i, bezier.GetPoint(i/(float)(_precision-1)));
            }
        }
    }
}
