/*
 * Animates a shopkeeper figure and picks its speech lines from localization keys. On Start it
 * walks in from an offset while growing from near zero scale, and Quit starts a flyout that speeds
 * up as it rises. Each dialog key is a prefix plus a running index, and SetRandomDialog counts how
 * many consecutive indices exist before picking one at random. While _animating is set by Walk or
 * Flyout, Update hides the speech balloon and the sell box. SetShop must run before SetBuyResponse
 * for shop-specific replies to be tried, and Relocalize only replays a welcome line.
 */
using System.Collections;
using UnityEngine;

using GALLAVEL.Localization;

public class ShopFigureController : MonoBehaviour, ILocalizable {
    private const string DEFAULT_SHOP = "DefaultShop";

    [SerializeField] private Animator _dialogBallon = null;
    [SerializeField] private Animator _character = null;
    [SerializeField] private Animator _sellBox = null;

    [SerializeField] private Animator _sellHelpBox = null;
    [SerializeField] private tk2dTextMesh _dialogTextMesh = null;

    [SerializeField] private float _finalScale = 1f;
    [SerializeField] private float _walkScaleTime = 0.1f;
    [SerializeField] private float _walkScalePower = 0.5f;
    [SerializeField] private float _walkTime = 0.5f;
    [SerializeField] private float _walkDistance = 2f;
    [SerializeField] private float _flySpeed = 2f;
    [SerializeField] private float _flyAcceleration = 1f;
    [SerializeField] private float _flyDelay = 0.1f;

    /// <summary>
    /// Null means there is no line to show, and Update keeps the balloon inactive while it is null.
    /// </summary>
    private string _dialog;
    private bool _canSell;
    private bool _animating;
    /// <summary>
    /// Stays null until SetShop runs; buy replies and Relocalize use its name.
    /// </summary>
    private ShopInstance _shopCache;

    // Use this for initialization
    void Start() {
        Vector3 pos = transform.position;
        // Starts the full walk distance to the right and a fifth of it above, then walks back to
        // the placed position. Example: _walkDistance 2 starts at an offset of (+2, +0.4).
        StartCoroutine(Walk(pos + Vector3.right * _walkDistance + Vector3.up * _walkDistance / 5f, pos, _walkTime));
        StartCoroutine(Scale(Vector3.one * 0.001f, Vector3.one * _finalScale, _walkScaleTime, _walkScalePower));
    }

    /// <summary>
    /// Eases from origin to desire using progress raised to power, so a power of 0.5 rises quickly
    /// at first (0.25 of the time gives 0.5 of the way). Clamping accTime makes the last frame land
    /// exactly on desire.
    /// </summary>
    IEnumerator Scale(Vector3 origin, Vector3 desire, float duration, float power) {
        float accTime = 0f;
        transform.localScale = origin;
        yield return null;
        while (accTime < duration) {
            accTime += Time.deltaTime;
            if (accTime >= duration) {
                accTime = duration;
            }
            transform.localScale = Vector3.Lerp(origin, desire, Mathf.Pow(accTime / duration, power));
            yield return null;
        }
    }

    /// <summary>
    /// Moves at a constant rate. _animating stays set for the whole duration, so the balloon stays
    /// hidden during the walk.
    /// </summary>
    IEnumerator Walk(Vector3 origin, Vector3 destination, float duration) {
        _animating = true;
        _character.SetBool("IsWalking", true);
        float accTime = 0f;
        transform.position = origin;
        yield return null;
        while (accTime < duration) {
            accTime += Time.deltaTime;
            if (accTime >= duration) {
                accTime = duration;
            }
            transform.position = Vector3.Lerp(origin, destination, accTime / duration);
            yield return null;
        }
        _character.SetBool("IsWalking", false);
        _animating = false;
    }


    /// <summary>
    /// Speeds up along maxSpeed's direction and moves by the average of the old and new speed each
    /// frame. Once the speed would pass maxSpeed's magnitude, it moves at maxSpeed every frame from
    /// then on. The coroutine never ends, so _animating stays true. Example: acceleration 1 with a
    /// flight speed of 2 reaches full speed after about two seconds.
    /// </summary>
    IEnumerator Flyout(Vector3 maxSpeed, float acceleration, float delay) {
        _animating = true;
        _character.SetTrigger("Quit");
        Vector3 speed = Vector3.zero;
        float sMag = maxSpeed.sqrMagnitude;
        yield return new WaitForSeconds(delay);
        Vector3 dir = maxSpeed.normalized;
        while (true) {
            var initialSpeed = speed;
            speed += dir * acceleration * Time.deltaTime;
            // Comparing squared magnitudes avoids computing square roots.
            if (speed.sqrMagnitude > sMag) {
                speed = maxSpeed;
                break;
            }
            else {
                var avgSpeed = (initialSpeed + speed) / 2;
                transform.position += avgSpeed * Time.deltaTime;
                yield return null;
            }
        }
        while (true) {
            transform.position += speed * Time.deltaTime;
            yield return null;
        }
    }

    public void Pop() {
        _character.SetTrigger("Pop");
    }

    public void Quit() {
        _character.SetTrigger("Quit");
        var coor = Flyout(Vector3.up * _flySpeed, _flyAcceleration, _flyDelay);
        StartCoroutine(coor);
    }

    /// <summary>
    /// The flag is only stored here; Update reads it to drive the sell box.
    /// </summary>
    public void SetSellActivity(bool active) {
        _canSell = active;
    }

    /// <summary>
    /// Tries the shop name plus "Welcome" keys first, then the DefaultShop ones. If neither set has
    /// keys, the previous line stays.
    /// </summary>
    public void SetShop(ShopInstance shop) {
        _shopCache = shop;
        var a = SetRandomWelcomeDialog(shop.name);
        if (!a) {
            SetRandomWelcomeDialog(DEFAULT_SHOP);
        }
    }

    /// <summary>
    /// Prefixes are tried in this order: shop name plus item name, "Priority" plus shop name, item
    /// name alone, shop name, then DefaultShop, each with "BuyResponse" added. The first prefix
    /// with any key wins, and if none match the balloon is cleared. Example: shop "Market" with
    /// item "Axe" tries MarketAxeBuyResponse0 first.
    /// </summary>
    public void SetBuyResponse(string itemName) {
        var a = false;
        if(_shopCache != null){
            a = SetRandomBuyDialog(_shopCache.name + itemName);
            if(a){
                return;
            }
        }
        if(_shopCache != null){
            a = SetRandomBuyDialog("Priority" + _shopCache.name);
            if(a){
                return;
            }
        }

        a = SetRandomBuyDialog(itemName);
        if(a){
            return;
        }
        
        if(_shopCache != null){
            a = SetRandomBuyDialog(_shopCache.name);
            if(a){
                return;
            }
        }
        a = SetRandomBuyDialog(DEFAULT_SHOP);
        if(a){
            return;
        }
        
        if (!a) {
            SetDialog(null);
        }
    }

    private bool SetRandomBuyDialog(string prefix){
        return SetRandomDialog(prefix + "BuyResponse");
    }
    
    private bool SetRandomWelcomeDialog(string prefix){
        return SetRandomDialog(prefix + "Welcome");
    }

    /// <summary>
    /// Counts keys upward from index 0 and stops at the first gap, so with keys 0, 1 and 3 only 0
    /// and 1 can be chosen. The integer Random.Range excludes its upper bound, so r always falls in
    /// 0 to i-1.
    /// </summary>
    private bool SetRandomDialog(string prefix) {
        int i = 0;
        while (RosettaStone.Contains(prefix + i)) {
            ++i;
        }
        if (i == 0) {
            return false;
        }
        else {
            int r = Random.Range(0, i);
            SetDialog(prefix + r);
            return true;
        }
    }

    /// <summary>
    /// If recall relocalize, remember to call back the methods you used, before
    /// </summary>
    public void Relocalize() {
        if (_shopCache != null) {
            SetShop(_shopCache);
        }
    }

    /// <summary>
    /// Pop only replays when the balloon is already showing, so a new line visibly refreshes it. A
    /// hidden balloon waits for Update to turn it on.
    /// </summary>
    private void SetDialog(string dialog) {
        _dialog = dialog;
        _dialogTextMesh.SetLocalizedText(dialog);
        if (_dialogBallon.GetBool("IsActive")) {
            _dialogBallon.SetTrigger("Pop");
        }
    }

    public void SetHelpSellActivity(bool active) {
    }

    // Update is called once per frame
    void Update() {
        // _sellBox may be unassigned, while the balloon is always expected.
        if (_sellBox != null) {
            _sellBox.SetBool("IsActive", _canSell && !_animating);
        }
        _dialogBallon.SetBool("IsActive", _dialog != null && !_animating);
    }
}
