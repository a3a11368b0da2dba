/*
 * Draws each constellation trail as a two-point LineRenderer between an origin and a destination
 * object, in edit mode as well as in play. Each LateUpdate first makes sure no two trails share
 * one instance GameObject, then reapplies material, colour, width and endpoints to all trails.
 * SetColor lets the background manager push a new colour immediately.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ConstelationTrail 
{
	[SerializeField]
	private GameObject _origin;
	[SerializeField]
	private GameObject _destination;
	[HideInInspector]
	[SerializeField]
	private GameObject _instance;
	/// <summary>
	/// The list index last used to name the instance, so renaming happens only when the trail's
	/// position in the list changes.
	/// </summary>
	[SerializeField][HideInInspector] private int	_id;

	/// <summary>
	/// Not serialized, so after a reload it is looked up or added again in UpdateData.
	/// </summary>
	private LineRenderer _line;
	[SerializeField] float _scale = 1f;
	/// <summary>
	/// Multiplied into the alpha of the shared colour, so each trail can be fainter than the
	/// others.
	/// </summary>
	[SerializeField] float _alpha = 1f;

	public GameObject GO {
		get {
			return _instance;
		}
	}
	/// <summary>
	/// If another trail already owns this instance, the reference is dropped and a new GameObject
	/// is created; the old object is not destroyed.
	/// </summary>
	public void DeleteIfAlreadyHas(HashSet<GameObject> hash) {
		if (hash.Contains(_instance)) {
			_instance = null;
			_line = null;
		}
		if (_instance == null) {
			_instance = new GameObject("Constelation");
		}

	}

	public void UpdateData( Material material, Transform parent, int id, Color desiredColor, float scl)
	{
		if (_instance == null) {
			_instance = new GameObject("Constelation");
		}
		if (_instance.transform.parent != parent) {
			_instance.transform.parent = parent;
		}
		if (id != _id) {
			_instance.name = "Constelation" + id;
			_id = id;
		}
		if (_line == null) {
			_line = _instance.GetComponent<LineRenderer>();
			if (_line == null)
				_line = _instance.AddComponent<LineRenderer>();
		}
		_line.material = material;
		_line.SetVertexCount(2);
		Color	startColor = desiredColor;
		startColor.a *= _alpha;
		_line.SetColors(startColor, startColor);
		// Example: _scale 1 under an unscaled parent gives width |(1,1,1)| ≈ 1.73, because scl is
		// the vector magnitude of lossyScale.
		_line.SetWidth(_scale * scl, _scale * scl);
		if (_origin != null)
			_line.SetPosition(0, _origin.transform.position);
		if (_destination != null)
			_line.SetPosition(1, _destination.transform.position);
	}
}

[ExecuteInEditMode]
public class BackgroundConstelations : MonoBehaviour {
	[SerializeField]
	private Material _material;
	[SerializeField]
	private Transform _trailsParent;
	[SerializeField]
	private List<ConstelationTrail> _trails;

    [SerializeField]
    private Color _color = Color.white;

	void LateUpdate () 
	{
		// Built fresh each frame so ownership is checked in list order: the first trail keeps a
		// shared instance and later ones get new objects.
		var gos = new HashSet<GameObject>();
		for (int i = 0; i < _trails.Count; i++) 
		{
			var trail = _trails [i];
			if (trail != null) 
			{
				trail.DeleteIfAlreadyHas (gos);
				if (trail.GO != null)
					gos.Add(trail.GO);
			}
		}
        UpdateTrailData();
	}

    public void SetColor(Color color)
    {
        _color = color;
        UpdateTrailData();
    }


	private void UpdateTrailData()
	{
		// Requires _trailsParent to be assigned; every trail width is multiplied by this.
		float scl = _trailsParent.lossyScale.magnitude;
		for (int i = 0; i < _trails.Count; i++)
		{
            // Unlike LateUpdate, this loop does not skip null entries.
            _trails[i].UpdateData(_material, _trailsParent, i, _color, scl);
		}
	}
}
