/*
 * Runs the scoreboard shown after a battle. Awake fades in, plays music and, when rewards are
 * pending, opens the reward dialog first. The scoreboard starts only after that dialog's
 * completion warning, or at once if there is none. Once started, Update feeds the fastest viking
 * experience growth into the growth sound. Quit leaves for the menu. Continue fades out, completes
 * the Future in two stages and then destroys the scoreboard. The _quiting flag lets only the first
 * exit request run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static DataGathering;


public class ScoreboardController : MonoBehaviour {
	[SerializeField] private bool _fakeOnLoading;
	[SerializeField] private MonoBehaviour _economyBarComponent;

	[SerializeField] private float m_enterDelay = 0.5f;
	[SerializeField] private float m_exitDelay = 0.5f;

	[SerializeField] private XpGrowSFX _xpGrowSfx;
	[SerializeField] private float _testSpeed;

	[SerializeField] private List<GameObject> _destroyBeforeQuit = new List<GameObject>();
	/// <summary>
	/// Up to five viking panels. Empty entries leave their _vikings slot null, and Update skips
	/// null slots.
	/// </summary>
	[SerializeField] private GameObject[] m_vikingInfos = new GameObject[5];

	private SpriteColorAlphaControl _fade = null;

	private VikingScoreboardShower[] _vikings = new VikingScoreboardShower[5];

	private bool _started = false;
	/// <summary>
	/// Set to true immediately, or by the reward dialog's completion warning. Update polls it to
	/// start the board.
	/// </summary>
	private bool _canStarted = false;

	private bool _quiting = false;

	/// <summary>
	/// Exposed as Future. Continue gives it a completion warning, and Destroy completes it
	/// outright.
	/// </summary>
	private TwoStageFuture m_future = new TwoStageFuture();
	
	/// <summary>
	/// Used once by the next Awake and then set back to VictoryShort, so a custom theme plays for
	/// one scoreboard only.
	/// </summary>
	public static EMusicTheme s_nextTheme = EMusicTheme.VictoryShort;
	public static ScoreboardController Instance { get; set;}

	public IDelayedFuture Future { 
		get {
			return	m_future;
		}
	}

	private void Awake() {
		QuestUpdater.Request ();
		Instance = this;

		_fade = Utils.InstantiateFromResources<GameObject>("GUI/Fade", transform.position, Quaternion.identity)
			.GetComponent<SpriteColorAlphaControl>();
		
		// The fade starts at 1 and is set to 0; DestroyCoroutine later sets it back to 1.
		_fade.StartValue(1.0F);
		_fade.Set(0F);

		IntroloopAudio music = MusicCollection.GetMusic(s_nextTheme);
		if(music != null)
			IntroLoopPlayManager.Play( music );

		s_nextTheme = EMusicTheme.VictoryShort;
		
		// _fakeOnLoading skips the reward screen, even when rewards are pending.
		if(!_fakeOnLoading && RewardScreen.ToShow) {
			var thanks = (GameObject)Instantiate(Resources.Load("Dialog/Content/LevelRewardsScreen"));

			var onFinish = DialogService.Message(thanks, "REWARDS_SCREEN_TITLE", EPopupTitleColor.StrongBlue, "OkOption", null);

			onFinish.OnCompletionWarning = delegate {
				_canStarted = true;
			};
		} else {
			_canStarted = true;
		}
	}

	private void StartScoreboard() {
		_started = true;

		if(_economyBarComponent != null) {
			_economyBarComponent.enabled = true;
		}

		var anims = GetComponentsInChildren<Animator>();
		foreach(Animator anim in anims) {
			anim.SetBool("IsActive", true);
		}

		// Uses the vikings recorded by CBoard when there are any; otherwise it takes the party's
		// vikings for slots 0 to 4.
		var vikings = CBoard.s_scoreboardVikings;

		if(vikings.Count > 0) {
		
			// Limited by both the recorded count and the number of panels, so extra vikings get no
			// panel.
			for(int i = 0; i < vikings.Count && i < m_vikingInfos.Length; ++i) {
				if(m_vikingInfos[i] != null) {
					_vikings[i] = m_vikingInfos[i].GetComponentInChildren<VikingScoreboardShower>();
					_vikings[i].SetViking(this, vikings[i]);
				}
			}
		} else {
			for(int i = 0; i < m_vikingInfos.Length && i < 5; ++i) {
				if(m_vikingInfos[i] != null) {
					
					IVikingData data = PartyManager.Party.GetVikingData(i);
					_vikings[i] = m_vikingInfos[i].GetComponentInChildren<VikingScoreboardShower>();
					_vikings[i].SetViking(this, data);
				}
			}
		}

		// Achievements
		Achievements.CheckVikingLevelsAcheivements();
	}
	
	private void Update() {
		if(!_started) {
			if(_canStarted) {
				StartScoreboard();
			}
			return;
		}

		//update speed sound
		float maxSpeed = 0F;
		List<Vector3> xpScorePos = new List<Vector3>();
		for(int i = 0; i != _vikings.Length; ++i) {

			if(_vikings[i] != null) {

				float currSpeed = _vikings[i].GrowSpeed;
				// The sound follows the fastest growing viking, while only vikings with positive
				// speed count towards the position.
				maxSpeed = Mathf.Max( _vikings[i].GrowSpeed, maxSpeed );


				if( currSpeed > 0F ) {
					xpScorePos.Add( _vikings[i].transform.position );
				}

			} 
		}

		Vector3 avgPos = Vector3.zero;
		// Averages the positions of the growing vikings, e.g. (0,0,0) and (2,0,0) give (1,0,0).
		// With none growing, it stays at zero.
		for(int i = 0; i < xpScorePos.Count; ++i) {
			avgPos += xpScorePos[i] / (float)xpScorePos.Count;
		}
		
		_xpGrowSfx.Update(maxSpeed, avgPos);
	}

	private void Quit() {
		if(!_quiting) {
			Achievements.CheckVikingLevelsAcheivements();

			BeforeQuit();
			_quiting = true;

			ExitProcedure();

			// The menu loads m_exitDelay seconds after the exit animations start.
			Invoke("GoToMenu", m_exitDelay);
		}
	}

	private void GoToMenu() {
		LoadingScreenManager.LoadScene("Menu");
	}

	/// <summary>
	/// Continue from the results screen
	/// </summary>
	private void Continue() {
		StartCoroutine( DestroyCoroutine() );
	}

	private IEnumerator DestroyCoroutine() {
		if(!_quiting) {
			BeforeQuit();

			_quiting = true;

			ExitProcedure();
			m_future.CompleteWarning(m_exitDelay);
			// With an exit delay of 1, the fade is set to 1 at 0.35 s. The coroutine waits until 1
			// s, and Destroy runs at 2 s.
			float delay = m_exitDelay - 0.65F;
			yield return new WaitForSeconds(delay);
			_fade.Set(1F);
			yield return new WaitForSeconds(m_exitDelay - delay);
			Invoke("Destroy", m_exitDelay);
		
		}
	}

	private void BeforeQuit() {
		IntroLoopPlayManager.Stop();

		for(int i = 0; i != _destroyBeforeQuit.Count; ++i) {
			Destroy(_destroyBeforeQuit[i]);
		}	
	}

	private void Destroy() {
		// Completes the future before the object goes away, so anything waiting on it is released.
		m_future.ForceComplete();
		Destroy (gameObject);
		GoToMenu ();
	}

	/// <summary>
	/// One entry per viking panel, each opening the upgrade dialog for that party slot.
	/// </summary>
	public void OpenViking0() {
		OpenUpgrade(0);
	}

	public void OpenViking1() {
		OpenUpgrade(1);
	}

	public void OpenViking2() {
		OpenUpgrade(2);
	}

	public void OpenViking3() {
		OpenUpgrade(3);
	}

	public void OpenViking4() {
		OpenUpgrade(4);
	}

	private void OpenUpgrade(int id) {
		IVikingParty party = PartyManager.Party;
		IVikingData data = party.GetVikingData(id);

		// An empty party slot (NullVikingClass) opens nothing.
		if(data.GetVikingClass().Equals(CVikingParty.NullVikingClass)) {
			return;
		}

		var prefab = (GameObject) Resources.Load("Dialog/UpgradeScreen");

		// The callback hands the viking's data to the dialog once the dialog is created.
		var message = DialogService.Message<UpgradeVikingDialog>(
			prefab,
			(dialog) => { dialog.SetViking (data); }
		);
	}

	private void OpenMainQuest()
	{
		QuestUpdater.OpenMainQuestDetails();
	}
	
	private void OpenSideQuest()
	{
		QuestUpdater.OpenSideQuestDetails();
	}
	
	private void OpenDailyQuest()
	{
		QuestUpdater.OpenDailyQuestDetails();
	}

	/// <summary>
	/// Reverses the entry: every child animator gets IsActive false and every UITweener is played
	/// with Play(false).
	/// </summary>
	private void ExitProcedure()
	{
		var animators = GetComponentsInChildren<Animator>();
		foreach(var anim in animators)
		{
			anim.SetBool("IsActive", false);
		}
		
		var tweeners = GetComponentsInChildren<UITweener>();
		foreach(var tw in tweeners)
		{
			tw.Play(false);
		}
	}
}
