/*
 * Serializable link between two world nodes with a path type and a view that draws it.
 * CheckPathView builds that view as a child of the given node when none exists, renames it by id,
 * records the node as origin and points the view back at this path.
 */
using UnityEngine;

[System.Serializable]
public class WorldPath
{
	[SerializeField] private WorldNode _destination;
	[SerializeField] private WorldNode _origin;
	[SerializeField] private WorldPathView _path;
	[SerializeField] private EPathType _pathType;

	public WorldPath()
    {
    }

    public WorldPathView CheckPathView(WorldNode node, int id)
    {
		if (_path == null) {
			//Init path
			GameObject go = new GameObject("Path" + id);
			go.transform.parent = node.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			_path = go.AddComponent<WorldPathView>();
		}

		_path.name = "Path" + id;

        if (node != null)
        {
            _origin = node;
        }

		_path.DataSource = this;
		return _path;
	}
	
	public WorldNode Destination{ get { return _destination; } }
	public WorldNode Origin{ get { return _origin; } }
	public WorldPathView PathView{ get { return _path; } }
	public EPathType PathType{ get { return _pathType; } }

    public string SaveName
    {
        // Joins both end names with a fixed separator; throws if either end is unassigned.
        get { return _origin.SaveName + "_-_" + _destination.SaveName; }
    }
}
