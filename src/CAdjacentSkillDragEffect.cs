/*
 * Shows drag feedback for a skill aimed at a cell next to a fixed start cell. A cast marker stays
 * on the start cell for the whole drag. Each pointer update rebuilds a fading-in destination
 * highlight and an arrow, but only when the hovered cell passes the adjacency, emptiness and
 * optional extra-adjacency checks. The board is only read, and Clear removes all three objects.
 */
using UnityEngine;

public class CAdjacentSkillDragEffect : IDragEffectManager {
	
	private const string K_HIGHLIGHT_ATTACK_PATH    = "DragCellAttackPrefab";
	public  const string K_HIGHLIGHT_EMPTY_PATH     = "DragCellEmptyPrefab";
	public  const string K_DRAG_ARROW_PATH          = "DragArrow";
	public	const string K_CAST_PATH				= "Placeholder/CastMouseOver";
	
	private GameObject _origin;
	private GameObject _destination;
	private GameObject _arrow;
	
	private PiecePosition _startPosition;
	
	private PiecePosition _lastPosition;
	
	private ILogicBoard _board;
	/// <summary>
	/// Optional extra cell; when set, a target is accepted only if the target or the start cell is
	/// adjacent to it.
	/// </summary>
	private PiecePosition _adjacentToo;
	private bool _secondMustBeEmpty;
	
	public CAdjacentSkillDragEffect(ILogicBoard board, PiecePosition firstPosition, bool secondMustBeEmpty, PiecePosition adjacentToo = null)
	{
		_board = board;
		_startPosition = firstPosition;
		_origin = CreateSprite(_startPosition, K_CAST_PATH);
		_secondMustBeEmpty = secondMustBeEmpty;
		_adjacentToo = adjacentToo;
	}
	
	PiecePosition IDragEffectManager.GetLastPosition()
	{
		return _lastPosition;
	}
	
	public void UpdatePosition(PiecePosition pos)
	{
		// Hovering the same cell again (by PiecePosition's == operator) returns early, so the
		// fade-in highlight is not rebuilt every frame.
		if(pos == _lastPosition) return;
		
		PiecePosition position = pos;
		// The hovered cell is recorded before any check, so GetLastPosition reports it even when
		// no highlight is drawn or the position is null.
		_lastPosition = position;
		if(_destination != null)
		{
			GameObject.Destroy(_destination);
		}
		if(_arrow != null)
		{
			GameObject.Destroy(_arrow);
		}
		// A null position keeps only the origin marker; the previous destination and arrow were
		// destroyed just above.
		if(pos == null)
		{
			return;
		}
		
		if(_lastPosition.IsAdjacent(_startPosition))
		{
			if(!_secondMustBeEmpty || _board.GetPiece(_lastPosition).IsEmpty)
			{
				if(_adjacentToo == null || _lastPosition.IsAdjacent(_adjacentToo) || _startPosition.IsAdjacent(_adjacentToo))
				{
					_destination = CreateSprite(position, K_HIGHLIGHT_EMPTY_PATH);
					SpriteColorAlphaControl sprite = _destination.GetComponentInChildren<SpriteColorAlphaControl>();
					// Starts fully transparent and sets the target to fully opaque, so the
					// highlight fades in.
					sprite.StartValue(0f);
					sprite.Set(1f);
					_arrow = CreateSprite(_startPosition, K_DRAG_ARROW_PATH);
					// Atan2(dy, dx) converted to degrees: a target one cell up (dx 0, dy 1) gives
					// 90, one cell left gives 180.
					_arrow.transform.rotation = Quaternion.Euler(
						 0f, 0f,
						 180f * Mathf.Atan2(_lastPosition.Y - _startPosition.Y, _lastPosition.X - _startPosition.X) / Mathf.PI);
				}
			}
		}
	}

	/// <summary>
	/// Loads the prefab at the given resource path, places it at the cell's world position under
	/// the guide, and switches its Animator on if it has one.
	/// </summary>
	private GameObject CreateSprite(PiecePosition position, string path)
	{
		Vector3 pos                 = GameScenarioManager.Current.Guide.CellPosition(position);
		GameObject prefab           = Resources.Load(path) as GameObject;
		
		GameObject trail            = GameObject.Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		// Assigning transform.parent keeps the world position, so the half-unit z offset below is
		// applied in the guide's local space.
		trail.transform.parent      = GameScenarioManager.Current.Guide.Transform;
		trail.transform.localPosition += new Vector3(0f, 0f, .5f);
			Animator anim = trail.GetComponent<Animator>();
			if(anim != null)
			{
				anim.SetBool("IsActive", true);
			}
		return trail;
	}
	
	/// <summary>
	/// Destroys the cast marker together with the current destination and arrow, ending the effect.
	/// </summary>
	public void Clear()
	{
		GameObject.Destroy(_origin);
		GameObject.Destroy(_destination);
		GameObject.Destroy(_arrow);
	}
}
