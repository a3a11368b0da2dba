/*
 * Shows a paged leaderboard on a fixed set of child rows under _linesParent, where row i on page p
 * shows entry i + p * ELEMENTS_PER_PAGE. Start draws the rows once, with no data, and calls
 * LeaderboardManager.Init. When GOG is enabled, a coroutine waits for the leaderboard retrieval,
 * the friend list and a valid listener, then copies the entries and redraws. While the loading
 * object is visible, Update animates its dots from elapsed time. Left and Right clamp the page,
 * then refresh the arrows and the rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderboardUI : MonoBehaviour
{
    /// <summary>
    /// Rows per page; both page arithmetic and row-to-entry mapping depend on it.
    /// </summary>
    public const int ELEMENTS_PER_PAGE = 10;
    [SerializeField] private Transform _linesParent;
    [SerializeField] private GameObject _leftButton;
    [SerializeField] private GameObject _rightButton;
    [SerializeField] private GameObject _loading;
    [SerializeField] private int _fakeScore = 11;
    [SerializeField] private int _fakeRank = 1;
    private List<Entry> _leaderboard = null;
    public class Entry
    {
        public Entry(int position, int score, string name, int rank, bool isMe = false)
        {
            Position = position;
            Score = score;
            Name = name;
            IsMe = isMe;
            Rank = rank;
        }

        public Entry(int position, Entry entry)
        {
            Position = position;
            Score = entry.Score;
            Name = entry.Name;
            IsMe = entry.IsMe;
            Rank = entry.Rank;
        }

        public int Position { get; private set; }
        public int Score { get; private set; }
        public string Name { get; private set; }
        public bool IsMe { get; private set; }
        public int Rank { get; private set; }
    }

    /// <summary>
    /// Zero-based index of the last page. For example, 25 entries gives (25 - 1) / 10 = 2, so pages
    /// 0 to 2; with no data it is 0.
    /// </summary>
    private int TotalPages { get { return HasData ? (_leaderboard.Count - 1) / ELEMENTS_PER_PAGE : 0; } }
    private int _page;
    private bool HasData { get { return _leaderboard != null; } }

    GogLeaderboardListener _gogLeaderListener;
    private float _start;
    private int points;
    private int _i = 5;
    void Start ()
    {
        _start = Time.time;
        UpdateElements();

        LeaderboardManager.Init();

        if( APIs.GOG )
            StartCoroutine(WaitGogLeaderboardQuery(0));
    }

    System.Collections.IEnumerator WaitGogLeaderboardQuery( float delay = 0 )
    {
        Debug.LogWarning("WaitGogLeaderboardQuery");

        GogFriendListListener.Instance.Request();

        // Polls once per frame, first for the "valhalla" leaderboard and then for the friend list,
        // which is re-requested every frame until it arrives.
        while( !GogLeaderboardRetrieveListener.Instance.Retrieved("valhalla") )
        {
            yield return null;
        }

        while( !GogFriendListListener.Instance.Retrieved )
        {
            GogFriendListListener.Instance.Request();
            yield return null;
        }

        GogLeaderboardListener _gogLeaderListener = GogLeaderboardListener.Instance;

        _gogLeaderListener.ResetRequest();

        // Shows loading again, because the earlier UpdateElements in Start hid it; the next
        // UpdateElements after the entries arrive hides it once more.
        _loading.SetActive(true);

        yield return new WaitForSeconds(delay);

        while( !_gogLeaderListener.IsValid )
        {
            yield return null;
        }

        Debug.LogWarning("WaitGogLeaderboardQuery pass");


        _leaderboard = _gogLeaderListener.Entries;
        UpdateElements();
        UpdateArrows();
    }

    void SetPonits( int pts )
    {
        // Leaves the text untouched while loading is hidden or when the dot count has not changed.
        if( !_loading.activeSelf || points == pts )
            return;

        tk2dTextMesh text = _loading.GetComponentInChildren<tk2dTextMesh>(true);
        if( text != null )
        {
            // Builds the key from pts dots, then the "^c0000" marker, then enough dots to reach
            // three in total. For example, pts 1 gives "LEADERBOARD_LOADING<.^c0000..".
            string locKey = "LEADERBOARD_LOADING<";
            for( int i = 0; i < pts; i++ )
            {
                locKey += ".";
            }
            locKey += "^c0000";

            for( int i = pts; i < 3; i++ )
            {
                locKey += ".";
            }
            text.SetLocalizedText(locKey);
        }
    }

    void Update()
    {
        float time = Time.time - _start;
        // Elapsed time in half-second steps, cycling 0 to 3. For example, 1.7 s gives 3 and 2.1 s
        // gives 4 % 4 = 0.
        int point = (int)(time / 0.5f) % 4;
        SetPonits(point);
        // With cheats on, pressing G sends the inspector's fake score and rank to
        // LeaderboardManager.
        if( CheatClass.IsOn && Input.GetKeyDown(KeyCode.G) )
            LeaderboardManager.UpdateScore(_fakeScore, _fakeRank, 0, 0, 0, 0, 0);

    }

    public void UpdateArrows()
    {
        // Uses the same last-page formula as TotalPages, so the right arrow enables only when a
        // later page exists.
        SetActivity(_rightButton, HasData && _page < ((_leaderboard.Count - 1) / ELEMENTS_PER_PAGE));
        SetActivity(_leftButton, HasData && _page > 0);
    }

    public void UpdateElements()
    {
        for (int i = 0; i < _linesParent.childCount; i++)
        {
            Transform child = _linesParent.GetChild(i);
            // For example, page 1, row 3 shows entry 13, labelled "14".
            int position = i + (_page * ELEMENTS_PER_PAGE);
            bool elementState = HasData && position < _leaderboard.Count;
            child.gameObject.SetActive(elementState);
            if (elementState)
            {
                // Each row needs at least four text meshes, in hierarchy order: position, name,
                // rank and score ("N0" adds digit grouping).
                tk2dTextMesh[] txts = child.GetComponentsInChildren<tk2dTextMesh>(true);
                txts[0].text = ( position + 1 ).ToString();
                txts[1].text = _leaderboard[position].Name;
                txts[2].text = _leaderboard[position].Rank.ToString();
                txts[3].text = _leaderboard[position].Score.ToString("N0");
                for( int j = 0; j < txts.Length; j++ )
                    txts[j].Commit();
                // The row's sprite highlight appears only on the entry flagged as the player's.
                child.GetComponentInChildren<SpriteRenderer>(true).enabled = _leaderboard[position].IsMe;
            }
        }

        _loading.SetActive(false);
    }

    /// <summary>
    /// Each of the animator flag, the button and the collider is switched only when present in the
    /// arrow's children.
    /// </summary>
    void SetActivity(GameObject arrow, bool state)
    {
        Animator anim = arrow.GetComponentInChildren<Animator>();
        if (anim != null)
        {
            anim.SetBool("IsActive", state);
        }

        var button = arrow.GetComponentInChildren<ButtonView>(true);
        if (button != null)
        {
            button.enabled = state;
        }

        var collider = arrow.GetComponentInChildren<Collider>(true);
        if (collider != null)
        {
            collider.enabled = state;
        }
    }

    public void Left()
    {
        // Clamped at the first page; Right clamps the same way at TotalPages.
        _page--;
        _page = Mathf.Max(_page, 0);
        UpdateArrows();
        UpdateElements();
    }

    public void Right()
    {
        _page++;
        _page = Mathf.Min(_page, TotalPages);
        UpdateArrows();
        UpdateElements();
    }

    public void Help()
    {
        DescriptionPopUps.OpenLeaderboardHelp();
    }
}
