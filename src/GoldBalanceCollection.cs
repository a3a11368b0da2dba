/*
 * Component loaded from Resources that holds a minor and a major gold balance for each of four
 * acts. The entry is chosen by the board's current act and by whether the piece is a gold bush.
 * Default and DefaultViewProvider load the asset once into a shared static. If it is missing, they
 * log an error and return null-object collections instead.
 */
using UnityEngine;

public class GoldBalanceCollection : MonoBehaviour, IGoldViewProvider, IGoldBalanceCollection {
	public const string K_DEFAULT_PATH = "GlobalData/GoldBalance";
	
	[SerializeField]
	private GoldBalance _act1Minor;
	
	[SerializeField]
	private GoldBalance _act1Major;
	
	[SerializeField]
	private GoldBalance _act2Minor;
	
	[SerializeField]
	private GoldBalance _act2Major;
	
	[SerializeField]
	private GoldBalance _act3Minor;
	
	[SerializeField]
	private GoldBalance _act3Major;
	
	[SerializeField]
	private GoldBalance _act4Minor;
	
	[SerializeField]
	private GoldBalance _act4Major;

	private static IGoldBalanceCollection _goldBalance = null;
	private static IGoldViewProvider _goldViewProvider = null;

	public static IGoldBalanceCollection Default { get {
			if(_goldBalance == null) {
				_goldBalance = StartDefaultBalanceReader();
			}

			return _goldBalance;
		}
	}

	public static IGoldViewProvider DefaultViewProvider { get {
			if(_goldViewProvider == null) {
				_goldViewProvider = StartDefaultViewProvider();
			}

			return _goldViewProvider;
		}
	}
	
	private static GoldBalanceCollection _balance = null;
	/// <summary>
	/// This shares the _balance field with StartDefaultViewProvider, so whichever runs first loads
	/// the asset for both. A failed load leaves _balance null, so a later direct call tries again.
	/// </summary>
	public static IGoldBalanceCollection StartDefaultBalanceReader() {
		if(_balance != null) return _balance;
		
		GoldBalanceCollection resource = _balance = Resources.Load<GoldBalanceCollection>(K_DEFAULT_PATH);
		
		if(resource != null) return resource;
		
		Debug.LogError("Cant find Default Chest Balance the file should be located at: Assets/Resources/"  + K_DEFAULT_PATH);
		
		return new NullGoldBalanceCollection();
	}
	
	public static IGoldViewProvider StartDefaultViewProvider() {
		if(_balance != null) return _balance;
		
		GoldBalanceCollection resource = _balance = Resources.Load<GoldBalanceCollection>(K_DEFAULT_PATH);
		
		if(resource != null) return resource;
		
		Debug.LogError("Cant find Default Chest View Provider the file should be located at: Assets/Resources/"  + K_DEFAULT_PATH);
		
		return new NullGoldViewProvider();
	}
	
	/// <summary>
	/// Act 1 is used when no board singleton exists.
	/// </summary>
	int CurrentAct { get {
			CBoard board = Singleton<CBoard>.Instance;
			if(board != null) return board.CurrentAct;
			return 1;
		}
	}
	
	/// <summary>
	/// Acts 2 to 4 pick their own pair, and every other act value uses the act 1 pair. Gold bush
	/// pieces get the major entry and every other piece the minor one.
	/// </summary>
	private GoldBalance GetInternalBalance(IPiece piece) {
		switch(CurrentAct) {
		case 2: return (piece is LogicGoldBushPiece) ? _act2Major : _act2Minor;
		case 3: return (piece is LogicGoldBushPiece) ? _act3Major : _act3Minor;
		case 4: return (piece is LogicGoldBushPiece) ? _act4Major : _act4Minor;
		default: return (piece is LogicGoldBushPiece) ? _act1Major : _act1Minor;
		}
	}
	
	public IGoldBalance GetBalance(IPiece piece) { return GetInternalBalance(piece); }
	
	public GameObject GetView(IPiece piece) { return GetInternalBalance(piece).View; }
}
