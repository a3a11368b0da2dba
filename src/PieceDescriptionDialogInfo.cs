/*
 * Fills the piece description dialog. OpenDescription loads the PieceExplanation prefab, fills its
 * PieceDescriptionDialogInfo through SetPiece or SetDefaultChest, and shows it with a title color
 * from PiecePopupColor. If the prefab is missing, it falls back to a text message. SetPiece places
 * a non-interactive copy of the piece's view under _piecePosition. It then shows life and attack
 * values and sets the localized description.
 */
using GALLAVEL.Utils.Unity;
using UnityEngine;

public class PieceDescriptionDialogInfo : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh _description;

    [SerializeField]
    private SpriteRenderer _base;

    [SerializeField]
	private GameObject _life;

    [SerializeField]
	private GameObject _attack;

	[SerializeField]
	private Transform _piecePosition;

	[SerializeField]
	private PieceManager _pieces;

    [SerializeField]
    private K10Button _lifeHelp;

    [SerializeField]
    private K10Button _attackHelp;

    /// <summary>
    /// The same static method groups are registered here and unregistered in OnDisable, so the
    /// delegates match and re-enabling does not stack duplicate handlers.
    /// </summary>
    void OnEnable()
    {
        if (_lifeHelp != null)
        {
            _lifeHelp.OnClickEvent.Register(DescriptionPopUps.OpenLifeHelp);
        }

        if (_attackHelp != null)
        {
            _attackHelp.OnClickEvent.Register(DescriptionPopUps.OpenAttackPowerHelp);
        }
    }

    void OnDisable()
    {
		if (_lifeHelp != null)
		{
			_lifeHelp.OnClickEvent.Unregister(DescriptionPopUps.OpenLifeHelp);
		}
        
		if (_attackHelp != null)
		{
			_attackHelp.OnClickEvent.Unregister(DescriptionPopUps.OpenAttackPowerHelp);
		}
	}

    /// <summary>
    /// Life shows only for ILogicLifePiece pieces that are vikings or monsters. On the board it
    /// reads current/max, such as "3/5". Off the board it reads only "3".
    /// </summary>
    private void SetLife(IPiece piece, bool onBoard)
    {
		_life.SetActive(piece is ILogicLifePiece && (piece.IsViking || piece.IsMonster));

        if (_life.activeSelf)
        {
			var life = (ILogicLifePiece)piece;
            var label = _life.GetComponentInChildren<tk2dTextMesh>(true);

			label.SetLocalizedText("<" + life.Life.CurrentLife + (onBoard ? "/" + life.Life.MaxLife : string.Empty));
        }
    }

	/// <summary>
	/// Only CLogicEnemy pieces other than LogicEldaLixPiece show an attack value.
	/// </summary>
	private void SetAttack(IPiece piece)
	{
		_attack.SetActive(piece is CLogicEnemy && !(piece is LogicEldaLixPiece));

		if (_attack.activeSelf)
		{
			var enemy = (CLogicEnemy)piece;
			var label = _attack.GetComponentInChildren<tk2dTextMesh>(true);

            label.SetLocalizedText("<" + enemy.AttackPower);
		}		
	}

	/// <summary>
	/// Builds a throwaway piece at PiecePosition.Zero and describes it off-board. The fog check is
	/// therefore skipped and life shows no maximum.
	/// </summary>
	public static IDelayedFuture OpenDescription(PieceUtils.EType piece)
	{
		return OpenDescription(BasePieceFactory.NewPiece(piece, PiecePosition.Zero, null), false);
    }

    public static IDelayedFuture OpenDescription(IPiece piece, bool onBoard = true)
    {
        // A fogged board position hides the piece: the fog modifier dialog opens instead.
        if (onBoard && FogLogic.Has(piece.Position))
        {
            return ModifiersList.OpenFogDetails();
        }

		string name = piece.ToString();

        GameObject prefab = Resources.Load("Dialog/Content/Description/PieceExplanation") as GameObject;

        if (prefab != null)
        {
			GameObject go = Instantiate(prefab);

			// A cursed chest outside its monster phase is presented as an ordinary chest, using
			// the default chest contents and the title key CLogicChestPiece. PiecePopupColor also
			// gives this case LightBlue.
			if (onBoard && piece is LogicCursedChestPiece && !((LogicCursedChestPiece)piece).MonsterFase)
			{
				go.GetComponentInChildren<PieceDescriptionDialogInfo>(true).SetDefaultChest();

				name = "CLogicChestPiece";
			}
			else
			{
				go.GetComponentInChildren<PieceDescriptionDialogInfo>(true).SetPiece(piece, onBoard);
			}

			return DialogService.Message(go, name, PiecePopupColor(piece));

        }

        // Without the prefab, the dialog uses the text key <name>_Explanation and the piece name
        // as its title key.
        return DialogService.Message(name + "_Explanation", name, PiecePopupColor(piece));
    }

    /// <summary>
    /// The first matching check wins, so a piece that is both gold and a monster gets Yellow.
    /// Unmatched pieces fall back to Red.
    /// </summary>
    private static EPopupTitleColor PiecePopupColor(IPiece piece)
    {
        if (piece is LogicCursedChestPiece && !((LogicCursedChestPiece)piece).MonsterFase)
        {
	        return EPopupTitleColor.LightBlue;
        }
        
        if (piece.IsGold)
		{
			return EPopupTitleColor.Yellow;
		}

		if (piece.IsMonster)
		{
            return EPopupTitleColor.Red;
		}

		if (piece.IsChest)
		{
			return EPopupTitleColor.LightBlue;
		}

		if (piece.IsViking)
		{
			return EPopupTitleColor.StrongBlue;
		}

		if (piece.IsTrap)
		{
			return EPopupTitleColor.Orange;
		}

        return EPopupTitleColor.Red;
    }

    /// <summary>
    /// A placeholder chest with PiecePosition.Null and no extra data, shown with on-board
    /// formatting.
    /// </summary>
    public void SetDefaultChest()
    {
	    SetPiece(new CLogicChestPiece(PiecePosition.Null, null, 0), true);
    }

    public void SetPiece(IPiece piece, bool onBoard = true)
	{
        string name = piece.ToString();

        Debug.LogWarning("OnDescriptionRequest " + name);
        
        // If there is no view, the model is omitted but the stats and description are still
        // filled.
        GameObject prefab = _pieces.GetView(piece);

		if (prefab != null)
		{
			GameObject go = Instantiate(prefab);

			PieceView view = go.GetComponent<PieceView>();
			view.DoNotUpdateDepth();

			// Disabling the collider keeps raycasts from hitting this copy inside the dialog.
			go.GetComponent<BoxCollider>().enabled = false;

			// Local position, rotation and scale are reset after reparenting, so the view sits
			// exactly on the anchor.
			go.transform.parent = _piecePosition;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			go.SetLayer("Popup");
            go.SetSortingOrderUpTo(0);

            // Doors, chests and levers hide the base sprite by making it clear, and sit 0.25 units
            // lower.
            bool isBasePiece = !(piece is LogicDoorPiece) && !(piece is CLogicChestPiece) && !(piece is LogicLeverPiece);

            _base.color = isBasePiece ? Color.white : Color.clear;

            go.transform.localPosition = isBasePiece? Vector3.zero : Vector3.down * 0.25f;
		}

		SetLife(piece, onBoard);
		SetAttack(piece);

		// The stats row is hidden when neither life nor attack is shown; this row is _life's
		// parent object.
		_life.transform.parent.gameObject.SetActive(_attack.activeSelf || _life.activeSelf);

		_description.SetLocalizedText(name + "_description");

		// Organizers run last, so the layout reflects the visibility changes made above.
		Algorithm.UpdateChildrenOrganizers(gameObject);
	}
}
