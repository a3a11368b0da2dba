/*
 * Draws a horizontal trail of cell highlights from a start cell toward the hovered column. Each
 * step fades in alpha toward the end. Cells holding a piece that is neither empty nor a viking get
 * a damage-range label instead. Hover positions are snapped to the start row and ignored left of
 * the start. Once the trail reaches an occupied cell it stops following the pointer until the
 * pointer moves back left of that cell. Objects are cached per cell, so each update only adds new
 * cells, refreshes alphas and retires cells past the end.
 */
using System.Collections.Generic;
using UnityEngine;

public class CHighlightCellDragEffect : IDragEffectManager {
	
	private const string K_HIGHLIGHT_ATTACK_PATH    = "DragCellAttackPrefab";
	public  const string K_HIGHLIGHT_EMPTY_PATH     = "DragCellEmptyPrefab";
	private const string K_DAMAGE_PREVIEW			= "Placeholder/DamagePreview";
	
	/// <summary>
	/// One object per cell key; AddTrail creates a cell's object only if its key is absent, and
	/// UpdateAllOthers and DestroySprite remove keys.
	/// </summary>
	private Dictionary<PiecePosition, GameObject> 	m_lastSprites;
	private PiecePosition 							m_lastPosition;
	private PiecePosition 							m_startPosition;
	private ILogicBoard 							m_board;
	
	public CHighlightCellDragEffect(ILogicBoard board, PiecePosition position)
	{
		m_startPosition             = position;
		m_board                     = board;
		m_lastSprites               = new Dictionary<PiecePosition, GameObject>();
		// The attack range is read only when the start piece is a viking; otherwise both values
		// stay 0 and damage labels stay empty.
		LogicVikingPiece viking     = board.GetPiece(position) as LogicVikingPiece;
		if(viking != null)
		{
			_minAttack = viking.CurrentAttackPower;
			_maxBonus = viking.MaxAttackBonus;
		}
	}
	
	PiecePosition IDragEffectManager.GetLastPosition()
	{
		return m_lastPosition;
	}
	
	private PiecePosition m_notEmptyPiecePos; //Not empty pieces cant be overlapped, that's why the piece after this becomes inaccesible.
	private int _minAttack;
	private int _maxBonus;
	
	public void UpdatePosition(PiecePosition pos)
	{
		PiecePosition position = pos;
		// While a blocking cell is set, every update at or right of its column is ignored; moving
		// left of it clears the block and processing continues below.
		if(m_notEmptyPiecePos != null)
		{
			if(position.X < m_notEmptyPiecePos.X) 
			{
				m_notEmptyPiecePos = null;
			}
			else
			{
				return;
			}
		}
		if(position == m_lastPosition)
		{
			return;
		}
		// Columns left of the start are ignored, leaving the current trail unchanged.
		if(position.X < m_startPosition.X) 
		{
			return;
		}
		// Snaps to the start row: start (2,3) with hover (5,1) becomes (5,3).
		if(position.Y != m_startPosition.Y)
		{
			position = new PiecePosition(position.X, m_startPosition.Y);
		}

		// Runs with the new end before it is stored. Cells beyond it are retired and remaining
		// basic cells get alphas for the new length. An existing object at the end cell is also
		// removed, so it is recreated below.
		UpdateAllOthers(m_startPosition, position);
		m_lastPosition = position;
		
		// The first occupied cell reached, other than the start, becomes the block checked at the
		// top of this method.
		if(!m_board.GetPiece(position).IsEmpty && position != m_startPosition)
		{
			m_notEmptyPiecePos = position;
		}

		// Covers the start through the end column inclusive: start x 2, end x 5 adds x 2, 3, 4 and
		// 5, with existing keys skipped by AddTrail.
		int difX = Mathf.Abs(position.X - m_startPosition.X);
		int inc = position.X > m_startPosition.X ? 1 : - 1;
		for(int i = 0; i <= difX; i++)
		{
			AddTrail(m_startPosition, m_lastPosition, new PiecePosition(m_startPosition.X + i * inc, m_startPosition.Y));
		}

		difX = Mathf.Abs(position.Y - m_startPosition.Y);
		inc = position.Y > m_startPosition.Y ? 1: -1;
		for(int i = 0; i <= difX; i++)
		{
			AddTrail(m_startPosition, m_lastPosition, new PiecePosition(position.X, m_startPosition.Y + i * inc));
		}
	}
	
	private void AddTrail(PiecePosition start, PiecePosition end , PiecePosition pos)
	{
		if(!m_lastSprites.ContainsKey(pos))
		{
			GameObject trail = CreateSprite(start, end, pos, IsBasicHiglight(pos));
			m_lastSprites.Add(pos, trail);
		}
	}

	/// <summary>
	/// Empty and viking cells get the plain fading highlight; any other piece gets the damage
	/// preview.
	/// </summary>
	private bool IsBasicHiglight(PiecePosition position)
	{
		IPiece piece = m_board.GetPiece(position);
		return piece.IsEmpty || piece.IsViking;
	}

	private GameObject CreateSprite(PiecePosition start, PiecePosition end, PiecePosition position, bool isEmpty)
	{
		Vector3 pos                 = GameScenarioManager.Current.Guide.CellPosition(position);
		GameObject prefab           = Resources.Load(isEmpty ? K_HIGHLIGHT_EMPTY_PATH : K_DAMAGE_PREVIEW) as GameObject;

		GameObject trail            = GameObject.Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		trail.transform.parent      = GameScenarioManager.Current.Guide.Transform;
		if(isEmpty)
		{
			SpriteColorAlphaControl sprite = trail.GetComponentInChildren<SpriteColorAlphaControl>();
			sprite.StartValue(AlphaForPosition(start, end, position));
		}
		else
		{
			// For a monster with attack above 0 the label is the attack, or "min-max" when a bonus
			// exists: attack 3, bonus 2 gives "3-5". Other pieces get an empty label.
			tk2dTextMesh txt = trail.GetComponentInChildren<tk2dTextMesh>(true);
			string str = string.Empty;
			IPiece piece = m_board.GetPiece(position);
			if(piece.IsMonster && _minAttack > 0)
			{
				str += _minAttack;
				if(_maxBonus > 0)
				{
					str += "-" + (_minAttack + _maxBonus);
				}
			}
			Debug.Log("CreateSprite dmg " + str);
			txt.SetLocalizedText("GR<" + str + ">");

			Animator anim = trail.GetComponent<Animator>();
			if(anim != null)
			{
				anim.SetBool("IsActive", true);
			}
		}
		// Pushes the object half a unit along local z, after its prefab-specific setup.
		trail.transform.localPosition += new Vector3(0f, 0f, .5f);
		return trail;
	}

	public void Clear()
	{
		DestroySprites();
	}

	/// <summary>
	/// Keys are gathered into a separate list and removed after the loop, because the dictionary
	/// cannot change while it is being enumerated.
	/// </summary>
	private void UpdateAllOthers(PiecePosition start, PiecePosition end)
	{
		List<PiecePosition> trash = new List<PiecePosition>();
		if(m_lastSprites.ContainsKey(end))
		{
			trash.Add(end);
		}
		foreach(var kvp in m_lastSprites)
		{
			if(kvp.Key.X > end.X)
			{
				trash.Add(kvp.Key);
			}
			else if(IsBasicHiglight(kvp.Key))
			{
				SpriteColorAlphaControl spr = kvp.Value.GetComponentInChildren<SpriteColorAlphaControl>();
				spr.Set(AlphaForPosition(start, end, kvp.Key));
			}
		}
		for(int i = 0; i < trash.Count; i++)
		{
			DestroySprite(trash[i]);
		}
	}

	/// <summary>
	/// Linear fade from 0.2 at the start column to 1 at the end: start x 2, end x 6, cell x 4 gives
	/// fade 0.5 and alpha 0.6. A zero-length trail returns 1.
	/// </summary>
	private float AlphaForPosition(PiecePosition start, PiecePosition end, PiecePosition currentPos)
	{
		if(end.X == start.X)
		{
			return 1f;
		}
		float fade = (float) (currentPos.X - start.X) / (float) Mathf.Max(Mathf.Abs(end.X - start.X), 1);
		return Mathf.Lerp(.2f, 1f, fade);
	}

	private void DestroySprite(PiecePosition positionToRemove)
	{
		TryDestroy(m_lastSprites[positionToRemove]);
		m_lastSprites.Remove(positionToRemove);
	}

	/// <summary>
	/// Animated objects are switched off and given a component that removes them once the animator
	/// leaves its state; objects without an Animator are destroyed at once.
	/// </summary>
	private void TryDestroy(GameObject obj)
	{
		Animator anim 				= obj.GetComponent<Animator>();
		if(anim != null)
		{
			anim.SetBool("IsActive", false);
			obj.AddComponent<DestroyOnAnimatorStateOut>().SetAnimator(anim);
		}
		else
		{
			GameObject.Destroy(obj);
		}
	}

	private void DestroySprites()
	{
		foreach(var kvp in m_lastSprites)
		{
			TryDestroy(kvp.Value);
		}
		// The dictionary is emptied after enumeration for the same reason as in UpdateAllOthers.
		m_lastSprites.Clear();
	}
}
