/*
 * Dialog for choosing a rank before starting a run in the rank-based mode. The chosen rank is
 * saved through PersistencyAdapter under a fixed file name and read back on every access, so
 * arrows, redraws and the final launch all use the stored value. SetRank clamps and saves the
 * rank, then rebuilds the modifier and reward preview from a level provider. That provider uses
 * the balance given on open or a default. Closing with play set hands an equivalent provider to
 * LevelManager and loads the main scene.
 */
using UnityEngine;
using Galaxy;
using GALLAVEL.Utils.Unity;

public class ValhallaDialog : ConfirmationDialog {
    
    private const string RANK_FILE = "vr.svd";
    
    [SerializeField]
    private tk2dTextMesh _rankText;
    [SerializeField]
    private ModifiersList _modifiers;
    [SerializeField]
    private RewardsLister _rewards;
    [SerializeField]
    private GameObject _leftButton;
    [SerializeField]
    private GameObject _rightButton;
    [SerializeField]
    private SpriteRenderer _details;
    [SerializeField]
    private SpriteRenderer _shield;
    [SerializeField]
    private Sprite _shieldPass;
    [SerializeField]
    private Sprite _shieldNotPassed;
    [SerializeField]
    private GameObject _gatewayDescription;
    
    private IValhallaBalance _balance;
    
    private int CurrentRank
    {
        // A missing or zero stored value reads as rank 1.
        get { return Mathf.Max(PersistencyAdapter.Current.Load<int>(RANK_FILE), 1); }
        set { PersistencyAdapter.Current.Save(RANK_FILE, value); }
    }
    
    private int CurrentMax 
    {
        // Next multiple of 4 strictly above MaxRank, using integer division: MaxRank 5 gives 8,
        // MaxRank 8 gives 12, 0 gives 4.
        get { return (ValhallaManager.MaxRank / 4 + 1) * 4; }
    }
    
    public static void OpenValhallaDialog()
    {
        OpenValhallaDialog(null);
    }
    
    public static void OpenValhallaDialog(IValhallaBalance balance)
    {
        Object prefab = Resources.Load("Dialog/ValhallaScreen");
        GameObject gui = (GameObject)Instantiate(prefab);
        ValhallaDialog dialog = gui.GetComponentInChildren<ValhallaDialog>(true);
        // Start runs after Instantiate returns, so SetData fills _balance before Start's first
        // SetRank.
        DialogService.SetTopOrder(gui, dialog.Future);
        dialog.SetData(balance);
    }
    
    private void SetData(IValhallaBalance balance)
    {
        _balance = balance ?? ValhallaBalance.Default;
    }
    
    private void Start()
    {
        this.SetRank(this.CurrentRank);
        ValhallaManager.DebugState();
        OnClose.Register(CloseLogic);
    }
    
    /// <summary>
    /// Only a play close launches; the rank is re-read from storage so the last saved selection is
    /// used.
    /// </summary>
    private void CloseLogic(bool play)
    {
        if (play)
        {
            int rank = CurrentRank;
            LevelManager.Choose(new ValhallaManager.ValhallaLevelProvider(_balance, rank), rank);
            Cutscenes.SKIP = true;
            IntroLoopPlayManager.Stop();
            LoadingScreenManager.LoadScene("Main");
        }
    }
    
    private void Update()
    {
        // The V key toggles the current rank's cleared state, but only while cheats are on.
        if (!CheatClass.IsOn)
        {
            return;
        }
        
        if (Input.GetKeyDown(KeyCode.V))
        {
            int rank = this.CurrentRank;
            if (ValhallaManager.RankIsCleared(rank))
            {
                ValhallaManager.RemoveRankClear(rank);
            }
            else
            {
                ValhallaManager.ClearRank(rank);
            }
            ValhallaManager.DebugState();
            
            this.UpdateArrows();
            this.UpdatePassObjects();
        }
    }
    
    public void Left()
    {
        this.SetRank(this.CurrentRank - 1);
    }
    
    public void Right()
    {
        this.SetRank(this.CurrentRank + 1);
    }
    
    public void UpdateArrows()
    {
        // Right is enabled up to CurrentMax, left above rank 1.
        this.SetActivity(_rightButton, this.CurrentRank < this.CurrentMax);
        this.SetActivity(_leftButton, this.CurrentRank > 1);
    }
    
    public void UpdatePassObjects()
    {
        // Ranks above MaxRank dim the details to 30% alpha and swap the shield. The gateway text
        // appears only on such ranks that are multiples of 4: with MaxRank 5, rank 8 shows it and
        // rank 4 does not.
        bool passed = this.CurrentRank <= ValhallaManager.MaxRank;
        _details.color = new Color(1f, 1f, 1f, passed ? 1f : 0.3f);
        _shield.sprite = passed ? _shieldPass : _shieldNotPassed;
        _gatewayDescription.SetActive(this.CurrentRank % 4 == 0 && !passed);
    }
    
    /// <summary>
    /// Each component is optional; ButtonView and Collider are searched on inactive children too,
    /// Animator only on active ones.
    /// </summary>
    private void SetActivity(GameObject arrow, bool state)
    {
        Animator anim = arrow.GetComponentInChildren<Animator>();
        if (anim != null) anim.SetBool("IsActive", state);
        ButtonView view = arrow.GetComponentInChildren<ButtonView>(true);
        if (view != null) view.enabled = state;
        Collider collider = arrow.GetComponentInChildren<Collider>(true);
        if (collider != null) collider.enabled = state;
    }
    
    private void SetRank(int rank)
    {
        // Clamped and saved before display: pressing Left at rank 1 saves 1 again.
        this.CurrentRank = rank = Mathf.Clamp(rank, 1, this.CurrentMax);
        _rankText.SetLocalizedText("<" + rank);
        ValhallaManager.ValhallaLevelProvider provider = new ValhallaManager.ValhallaLevelProvider(_balance, rank);
        ILevelData data = provider.BuildLevelData();
        _modifiers.SetLevel(data.Modifiers);

        // Rewards are copied one by one from the built level data into a new collection.
        RewardsCollection rewardsCollection = new RewardsCollection();
        for (int i = 0; i < data.RewardsCount; i++)
        {
            rewardsCollection.Add(data.GetReward(i));
        }
        _rewards.SetRewards(rewardsCollection);
        
        this.UpdateArrows();
        this.UpdatePassObjects();
        Algorithm.UpdateChildrenOrganizers(this.gameObject);
    }
    
    public void Leaderboard()
    {
        DialogService.Message(Resources.Load<GameObject>("Dialog/Leaderboard"));
    }
}
