/*
 * Chooses a background skin by id and fades its colours onto the stars, fogs, gradient and
 * constellation trails. Any code can raise or lower a per-id request count through static methods
 * shared by every manager. Each Update picks the wanted id, starts a blend when it changes, and
 * reapplies colours while the blend runs. Every LateUpdate also rescales the background and listed
 * particles to cover screens wider than 16:9.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class BackgroundManager : MonoBehaviour {
    [SerializeField]
    private Camera _cam;
	[SerializeField]
	private List<BackgroundSkin> _backgrounds;

	[SerializeField]
	private GameObject _constelationStarsParent;

	[SerializeField]
	private BackgroundConstelations _trails;

	[SerializeField]
	private ParticleSystem _stars;
	[SerializeField]
	private SpriteRenderer _backFog;
	[SerializeField]
	private SpriteRenderer _frontFog;
	[SerializeField]
	private SpriteRenderer _gradient;
	[SerializeField] List<ParticleSystem> _particles;

	private BackgroundSkinBlend _blend;

	private List<ConstelationStar> _constelationStars;

    [SerializeField]
    private int							_forceId = -1;
	private int							_id = -1;

	/// <summary>
	/// Request count per skin id, shared by all managers and growing on demand with zeros.
	/// </summary>
	private static List<int> _semaphore = new List<int>();
	/// <summary>
	/// The id must be non-negative; each Request should be paired with one RemoveRequest.
	/// </summary>
	public static void Request(int id) {
		while (_semaphore.Count <= id) {
			_semaphore.Add(0);
		}
		++_semaphore[id];
	}

	/// <summary>
	/// A removal without a matching request leaves a negative count, which counts the same as no
	/// request.
	/// </summary>
	public static void RemoveRequest(int id) {
		while (_semaphore.Count <= id) {
			_semaphore.Add(0);
		}
		--_semaphore[id];
	}

    void Awake()
    {
        // The blend starts already at the wanted skin and is applied at once, so nothing fades in
        // on load.
        _blend = new BackgroundSkinBlend(Desired);
        _id = DesiredId;
        SetSkin(_blend.Current);
        if (_cam == null)
        {
            _cam = Camera.main;
        }

        // Falls back to the camera singleton when there is no main camera; without any camera
        // UpdateSize does nothing.
        if (_cam == null)
        {
            _cam = Singleton<Camera>.Instance;
        }

		UpdateSize();
    }

	private void UpdateSize()
	{
		if (_cam == null) {
			return;
		}
		float camScale = 1;
		// Example: aspect 2.0 gives 2 / 1.778 = 1.125, scaling everything up 12.5%; at 16:9 or
		// narrower the scale stays 1.
		if (_cam.aspect > 16f / 9f) {
			camScale = _cam.aspect / (16f / 9f);
		}
		var scale = Vector3.one * camScale;
		for (int i = 0; i < _particles.Count; ++i) {
			var particles = _particles[i];
			if (particles != null)
				particles.transform.localScale = scale;
		}
		transform.localScale = scale;
	}

	private void Start()
	{
		_constelationStars = new List<ConstelationStar> ();
		_constelationStars.AddRange (_constelationStarsParent.GetComponentsInChildren<ConstelationStar> ());
		UpdateSize();
	}

    private void SetSkin(BackgroundSkin skin)
    {
        SetData(skin.Gradient, skin.BackFog, skin.FrontFog, skin.Stars, skin.Trails);
        
    }
    
    private void SetData(Color gradient, Color backFog, Color frontFog, Color stars, Color trails) 
	{
		// Recollected on every call so stars added under the parent later also get the colour.
		_constelationStars = new List<ConstelationStar> ();
		_constelationStars.AddRange (_constelationStarsParent.GetComponentsInChildren<ConstelationStar> ());

        for (int i = 0; i < _constelationStars.Count; i++)
        {
            _constelationStars[i].SetColor(stars);
        }

		if (_stars != null)
		{
			ParticleSystemRenderer r = _stars.GetComponent<ParticleSystemRenderer>();
			// Changes the shared material, so every renderer using that material gets the tint.
			r.sharedMaterial.SetColor("_TintColor", stars);
			// White start colour leaves the material tint as the only source of star colour.
			_stars.startColor = Color.white;
		}

		if (_backFog != null)
		{
            _backFog.color = backFog;
		}

		if (_frontFog != null)
		{
			_frontFog.color = frontFog;
		}

		if (_gradient != null)
		{
			_gradient.color = gradient;
		}

		if (_trails != null)
		{
			_trails.SetColor(trails);
		}
	}

	private int DesiredId
    {
        get
        {
			int id = 0;
            // The highest requested id wins; requests beyond the skin list are ignored, and 0 is
            // used when nothing is requested. Requests on 1 and 3 pick 3.
            for (int i = 0; i < _semaphore.Count && i < _backgrounds.Count; ++ i) {
				if (_semaphore[i] > 0) {
					id = i;
				}
            }

            // A valid forced id overrides every request.
            if (_forceId >= 0 && _forceId < _backgrounds.Count)
                id = _forceId;

            return id;
        }
    }

	private BackgroundSkin Desired {
		get {
			// The skin list must not be empty.
			return _backgrounds[DesiredId];
		}
	}

    void Update()
    {
        int desired = DesiredId;
        // _id is updated only afterwards, so a blend starts exactly once per change of the wanted
        // id.
        if (_id != desired)
        {
            _blend.Blend(Desired);
        }

		_id = desired;

		// Colours are pushed only while the blend is running.
		if (_blend.Update (Time.deltaTime)) 
		{
			SetSkin (_blend.Current);
		}
    }

	private void LateUpdate()
	{
		// Runs every frame so window or aspect changes are followed.
		UpdateSize ();
	}
}
