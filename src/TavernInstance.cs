/*
 * Generates, persists and sells the recruitable vikings of a tavern. TavernInstance rolls each
 * viking by picking a class, then a weighted trait tier, then a trait within that tier. The result
 * is kept as a TavernStock saved under Taverns/<object name>.svd through PersistencyAdapter. The
 * stock is reloaded on every access: List regenerates and saves it once its due date has passed,
 * and RemoveViking loads it, removes an entry and saves again. TaverVikingData turns a rolled
 * entry into full viking data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Trait {

	/// <summary>
	/// Each property returns a new list, so callers may change it freely. Tier1 has eight traits,
	/// Tier2 seven and Tier3 two, and each trait is equally likely within its tier when drawn by
	/// RandomEnumValue.
	/// </summary>
	public static List<ETrait> Tier1 {
		get { return new List<ETrait>() { ETrait.EAGER, ETrait.GREEDY, ETrait.BEEFY, ETrait.SMART, ETrait.LUCKY, ETrait.VIOLENT, ETrait.TALENTED, ETrait.VETERAN }; }
	}
	
	public static List<ETrait> Tier2 {
		get { return new List<ETrait>() { ETrait.VAMPIRE, ETrait.GENIOUS, ETrait.CAPITALIST, ETrait.MASTER, ETrait.GIFTED, ETrait.DRUNKARD, ETrait.EXALTED }; }
	}
	
	public static List<ETrait> Tier3 {
		get { return new List<ETrait>() { ETrait.LEGENDARY, ETrait.DESTINED }; }
	}
}

public class TavernInstance : MonoBehaviour {

	/// <summary>
	/// Folder prefix for the per-tavern save file. The file name is the GameObject name plus .svd,
	/// so two taverns with the same name share one stock.
	/// </summary>
	public const string TAVERN_DATA_PATH = "Taverns";

	/// <summary>
	/// Number of vikings rolled whenever a new stock is generated.
	/// </summary>
	[SerializeField]
	private int _vikings;

	/// <summary>
	/// Relative weights of the three trait tiers; they need not sum to 1.
	/// </summary>
	[SerializeField]
	private float _tier1;

	[SerializeField]
	private float _tier2;

	[SerializeField]
	private float _tier3;

	/// <summary>
	/// Classes this tavern may roll. When the list is empty, every EVikingClass value is used.
	/// </summary>
	[SerializeField]
	private List<LevelRequirement.EVikingClass> _classes = new List<LevelRequirement.EVikingClass>();

	/// <summary>
	/// Scales a uniform roll by the weight sum and walks the cumulative bounds. Example: weights 6,
	/// 3 and 1 give a total of 10; a roll of 0.7 becomes 7, which is above 6 but within 9, so tier
	/// 2 is chosen. With all weights zero the scaled roll is 0, so tier 1 is returned.
	/// </summary>
	public int RandomTier() {
		float totalProbability = _tier1 + _tier2 + _tier3;
		float randomValue = UnityEngine.Random.value * totalProbability;

		if(randomValue <= _tier1)
			return 1;

		if(randomValue <= _tier1 + _tier2)
			return 2;

		if(randomValue <= totalProbability)
			return 3;

		return 3;
	}

	/// <summary>
	/// Splits [0,1] into equal slices and subtracts one slice per step. Example: four classes give
	/// a step of 0.25; p = 0.6 passes index 0 (p becomes 0.35) and index 1 (p becomes 0.1), then
	/// returns index 2.
	/// </summary>
	public LevelRequirement.EVikingClass RandomClass() {
		float p = UnityEngine.Random.value;
		List<LevelRequirement.EVikingClass> allClasses = _classes;
		if(allClasses.Count == 0) {
			allClasses = new List<LevelRequirement.EVikingClass>();
			Array values = Enum.GetValues(typeof(LevelRequirement.EVikingClass));
			foreach (LevelRequirement.EVikingClass item in values) {
				allClasses.Add(item);
			}
		}
		float step = 1f / allClasses.Count;

		for(int i = 0; i < allClasses.Count; i++)
		{
			if(p <= step)
				return allClasses[i];
			p -= step;
		}
		// Reached only if float rounding leaves p above the last slice.
		return allClasses[0];
	}

	/// <summary>
	/// Uses the same equal-slice walk as RandomClass over any list. For an empty list the step is
	/// infinite, the loop never runs, and the default value of T is returned; that default is also
	/// the fallback after rounding.
	/// </summary>
	public T RandomEnumValue<T>(List<T> all) where T: struct {
		float step = 1f / all.Count;
		float p = UnityEngine.Random.value;
		for (int i = 0; i < all.Count; i++) {
			if (p <= step)
				return all[i];
			p -= step;
		}
		return new T();
	}

	public ETrait RandomTier1() {
		return RandomEnumValue(Trait.Tier1);
	}

	public ETrait RandomTier2() {
		return RandomEnumValue(Trait.Tier2);
	}

	public ETrait RandomTier3() {
		return RandomEnumValue(Trait.Tier3);
	}

	/// <summary>
	/// The tier chooses which trait list is drawn from. The class is rolled independently, before
	/// the tier.
	/// </summary>
	public TaverVikingData RandomData() {
		LevelRequirement.EVikingClass type = RandomClass();
		int tier = RandomTier();
		switch (tier) {
		case 1:
			return new TaverVikingData(type, RandomTier1());
		case 2:
			return new TaverVikingData(type, RandomTier2());
		case 3:
			return new TaverVikingData(type, RandomTier3());
		default:
			return new TaverVikingData(type, RandomTier1());
		}
	}

	/// <summary>
	/// Works on a freshly loaded stock and saves it even when nothing was removed.
	/// </summary>
	public bool RemoveViking(TaverVikingData viking) {
		TavernStock stock = Stock;
		bool result = stock.Remove(viking);
		PersistencyAdapter.Current.Save<TavernStock>(TAVERN_DATA_PATH + "/" + this.name + ".svd", stock);
		return result;
	}

	/// <summary>
	/// A stock past its due date, or one whose begin was never set, is replaced by _vikings fresh
	/// rolls and saved. A still-valid stock is returned as loaded, so the roster stays the same
	/// until the renew time.
	/// </summary>
	public List<TaverVikingData> List() {
		TavernStock stock = Stock;
		if(!stock.IsValid)
		{
			List<TaverVikingData> vikings = new List<TaverVikingData>();
			for (int i = 0; i < _vikings; i++) {
				vikings.Add(RandomData());
			}
			stock.SetNewStock(vikings);
			PersistencyAdapter.Current.Save<TavernStock>(TAVERN_DATA_PATH + "/" + this.name + ".svd", stock);
		}
		return stock.Vikings;
	}

	/// <summary>
	/// Calls LoadOrNew on every read. Changes persist only through the explicit Save calls in
	/// RemoveViking and List.
	/// </summary>
	private TavernStock Stock {
		get {
			return PersistencyAdapter.Current.LoadOrNew<TavernStock>(TAVERN_DATA_PATH + "/" + this.name + ".svd");
		}
	}

	public DateTime NextRestock
	{
		get
		{
			TavernStock stock = Stock;
			return stock.DueDate;
		}
	}

	[Serializable]
	public class TavernStock
	{
		private List<TaverVikingData> _vikings;
		private DateTime _begin;

		public DateTime Begin {
			get { return _begin; }
			set { _begin = value; }
		}

		public DateTime DueDate {
			get { return CalculateDueDate(Begin); }
		}

		/// <summary>
		/// Moves to the next occurrence of the renew hour after the start hour, then zeroes minutes
		/// and seconds. Example with a renew hour of 6: 14:35:20 goes to the next day, shifts by 6
		/// - 14 = -8 hours to 06:35:20, then becomes 06:00:00. A start of 03:10:00 stays on the
		/// same day and becomes 06:00:00. A start exactly at the renew hour rolls to the next day.
		/// </summary>
		private static DateTime CalculateDueDate(DateTime initialDate) {
			DateTime now = DateTime.Now;

			if (Constants.TAVERN_STOCK_RENEW_HOUR <= initialDate.Hour) {
				initialDate = initialDate.AddDays(1);
				initialDate = initialDate.Add(TimeSpan.FromHours(Constants.TAVERN_STOCK_RENEW_HOUR - initialDate.Hour));
			} else {
				initialDate = initialDate.AddHours(Constants.TAVERN_STOCK_RENEW_HOUR - initialDate.Hour);
			}

			initialDate = initialDate.Subtract(TimeSpan.FromMinutes(initialDate.Minute));
			initialDate = initialDate.Subtract(TimeSpan.FromSeconds(initialDate.Second));
			return initialDate;
		}

		/// <summary>
		/// A stock stays valid only while the current time is strictly before its due date.
		/// </summary>
		private static bool CalculateValid(DateTime dueDate) {
			DateTime now = DateTime.Now;
			return dueDate > now;
		}

		/// <summary>
		/// Logs the due date and validity for start times at minutes 1 and 59 (1 + minute * 58) of
		/// every hour, over four days from two days ago through tomorrow.
		/// </summary>
		public static void DebugTests() {
			DateTime now = DateTime.Now;

			string tests = string.Empty;
			for (int days = -2; days < 2; days++) {
				DateTime day = now.AddDays(days);
				for (int hour = 0; hour < 24; hour++) {
					for (int minute = 0; minute < 2; minute++) {
						DateTime initial = new DateTime(day.Year, day.Month, day.Day, hour, 1 + minute * (60 - 2), 0);
						DateTime test = CalculateDueDate(initial);
						bool valid = CalculateValid(test);
						tests += "valid = " + valid + " | " + initial + " due => " + test + "\n";
					}
				}
			}

			Debug.Log(tests);
		}

		public List<TaverVikingData> Vikings
		{
			get { return _vikings; }
			set { _vikings = value; }
		}

		/// <summary>
		/// Walks backwards so RemoveAt does not shift entries not yet visited. It removes every
		/// entry equal to viking under the Equals override, not just the first, and logs the roster
		/// before and after.
		/// </summary>
		public bool Remove(TaverVikingData viking) {
			Debug.Log("Befor Remove " + viking.Name + viking.ClassFullName + " " + string.Join(", ", _vikings.ConvertAll(t => t.Name + t.ClassFullName).ToArray()));
			bool removed = false;
			for (int i = _vikings.Count - 1; i >= 0; i--) {
				TaverVikingData store = _vikings[i];
				if(store.Equals(viking))
				{
					_vikings.RemoveAt(i);
					removed = true;
				}
			}
			Debug.Log("Remove " + removed + " " + viking.Name + viking.ClassFullName + " " + string.Join(", ", _vikings.ConvertAll(t => t.Name + t.ClassFullName).ToArray()));
			return removed;
		}


		/// <summary>
		/// Replaces the roster and restarts the validity window from now.
		/// </summary>
		public void SetNewStock(List<TaverVikingData> vikings) {
			_vikings = vikings;
			_begin = DateTime.Now;
		}

		public bool IsValid {
			get {
				return CalculateValid(DueDate);
			}
		}

		public TimeSpan TimeToExpire {
			get { return DueDate.Subtract(DateTime.Now); }
		}

		/// <summary>
		/// The placeholders are numbered out of argument order: {3} is IsValid and {4} is
		/// TimeToExpire.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[TavernStock: IsValid={3}, Begin={0}, DueDate={1}, TimeToExpire={4}, Vikings={2}]", Begin, DueDate, "{ " + string.Join(", ", Vikings.ConvertAll (v => v.ToString ()).ToArray()) + " }", IsValid, TimeToExpire);
		}
	}

	[Serializable]
	public class TaverVikingData : IComparable<TaverVikingData> {

		[SerializeField]
		private LevelRequirement.EVikingClass _vikingClass;

		[SerializeField]
		private VikingColors _colors;

		[SerializeField]
		private ETrait _trait;

		[SerializeField]
		private string _name;

		/// <summary>
		/// The shorter constructors fill in ETrait.NONE and random colors. Every path picks a
		/// random name from the colors' IsFemale flag.
		/// </summary>
		public TaverVikingData(LevelRequirement.EVikingClass vikingClass)
			: this(vikingClass, ETrait.NONE) {
		}

		public TaverVikingData(LevelRequirement.EVikingClass vikingClass, ETrait trait)
			: this(vikingClass, trait, VikingColors.RandomColors) {
		}

		public TaverVikingData(LevelRequirement.EVikingClass vikingClass, ETrait trait, VikingColors colors) {
			_vikingClass = vikingClass;
			_trait = trait;
			_colors = colors;
			_name = CStore.RandomName(colors.IsFemale);
		}

		/// <summary>
		/// Orders by the trait-and-class label, then by colors, then by class.
		/// </summary>
		int IComparable<TaverVikingData>.CompareTo(TaverVikingData other) {
			if(!ClassFullName.Equals(other.ClassFullName))
				return ClassFullName.CompareTo(other.ClassFullName);
			if(!(_colors.Equals(other._colors)))
				return _colors.CompareTo(other._colors);
			return _vikingClass.CompareTo(other._vikingClass);
		}

		public string TraitName {
			get { return _trait.ToString (); }
		}

		public string Name {
			get { return _name; }
		}

		/// <summary>
		/// Returns the trait name and the class joined by a space.
		/// </summary>
		public string ClassFullName {
			get {
				return TraitName + " " + _vikingClass;
			}
		}

		public ETrait Trait
		{
			get { return _trait; }
			set { _trait = value; }
		}
		
		public LevelRequirement.EVikingClass VikingClass
		{
			get { return _vikingClass; }
			set { _vikingClass = value; }
		}

		/// <summary>
		/// MECHANIC is built through CStore.Valkyrie, and any unlisted class falls back to the
		/// Shooter factory.
		/// </summary>
		private IVikingData CreateVikingData() {
			switch (_vikingClass)
			{
			case LevelRequirement.EVikingClass.SHOOTER:
				return CStore.Shooter(_name, _colors);
			case LevelRequirement.EVikingClass.TANK:
				return CStore.Tank(_name, _colors);
			case LevelRequirement.EVikingClass.SNEAKY:
				return CStore.Sneaky(_name, _colors);
			case LevelRequirement.EVikingClass.SNIPER:
				return CStore.Sniper(_name, _colors);
			case LevelRequirement.EVikingClass.MECHANIC:
				return CStore.Valkyrie(_name, _colors);
			case LevelRequirement.EVikingClass.BERZERKER:
				return CStore.Berzerker(_name, _colors);
			default:
				return CStore.Shooter(_name, _colors);
			}
		}

		/// <summary>
		/// The trait is applied only after the class-specific data has been built.
		/// </summary>
		public IVikingData CreateData() {
			IVikingData result = CreateVikingData();
			result.ApplyTrait(_trait);
			return result;
		}

		/// <summary>
		/// Two entries are equal only when name, trait, class and colors all match.
		/// TavernStock.Remove relies on this to find the viking being removed.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (obj == null)
				return false;
			TaverVikingData data = obj as TaverVikingData;
			if (data == null)
				return false;
			return _name.Equals (data.Name) && _trait.Equals (data._trait) && _vikingClass.Equals (data._vikingClass) && _colors.Equals (data._colors);
		}

		public override string ToString ()
		{
			return string.Format ("[{0},{1},{2}]", Name, Trait, VikingClass);
		}
	}
}
