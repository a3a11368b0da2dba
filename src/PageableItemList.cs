/*
 * Base for grid lists that show a fixed number of items per page inside a rectangular area, with
 * left and right arrow buttons. Subclasses supply the item count and fill each slot GameObject
 * through SetItem and InitItem. Slots are created lazily from one prefab and reused across pages.
 * They are destroyed when a page needs fewer of them or when the list is hidden. Every page change
 * ends in UpdatePage, which refreshes the arrows and the slots.
 */
using UnityEngine;
using GALLAVEL.Utils.Unity;
using System.Collections.Generic;

public abstract class PageableItemList : MonoBehaviour, IItemList
{
    [SerializeField]
    GameObject _itemPrefab;

    [SerializeField]
    Animator _leftButton;

    [SerializeField]
    Animator _rightButton;

    [SerializeField]
    Renderer _baseRendererOrder;

    [SerializeField]
    Vector2 _areaSize = Vector2.one;

    [SerializeField]
    int _columns = 3;

    [SerializeField]
    int _rows = 2;

    [SerializeField]
    List<Animator> _elements = new List<Animator>();

    public int ItemsPerPage {  get { return _columns * _rows; } }
    /// <summary>
    /// Rounds up and always leaves at least one page. For example, 7 items at 6 per page gives 1 +
    /// 6/6 = 2, and 0 items gives 1 + (-1)/6 = 1 because C# integer division truncates toward zero.
    /// </summary>
    public int PageCount { get { return 1 + (ItemsCount - 1) / ItemsPerPage; } }
    
    //items
    public abstract int ItemsCount { get; }
    protected abstract void SetItem(GameObject go, int id);
    protected abstract void InitItem(GameObject go, int id);
    /// <summary>
    /// Slot i shows the item at index _currentPage * ItemsPerPage + i.
    /// </summary>
    List<GameObject> _slots = new List<GameObject>();

    //page
    int _currentPage = 0;

    public void NextPage()
    {
        SetPage(_currentPage + 1);
    }

    public void PreviousPage()
    {
        SetPage(_currentPage - 1);
    }

    void SetPage(int page)
    {
        // Out-of-range requests are clamped, and an unchanged page is not rebuilt, so NextPage on
        // the last page does nothing.
        var newPage = Mathf.Clamp(page, 0, PageCount - 1);
        if (_currentPage != newPage)
        {
            ForcePage(newPage);
        }
    }

    /// <summary>
    /// The isPlaying check makes it do nothing when Unity calls it in the editor. At runtime it
    /// rebuilds the current page.
    /// </summary>
    protected void Reset()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        ForcePage(_currentPage);
    }

    /// <summary>
    /// Unlike SetPage, it always rebuilds, which subclasses rely on after swapping their underlying
    /// list.
    /// </summary>
    protected void ForcePage(int page)
    {
        var clampedPage = Mathf.Clamp(page, 0, PageCount - 1);
        _currentPage = clampedPage;
        UpdatePage();
    }

    void UpdatePage()
    {
        bool leftEnabled = _currentPage > 0;
        _leftButton.SetBool("IsActive", leftEnabled);
        // The collider is switched together with the animator, so a greyed arrow also stops
        // receiving hits.
        _leftButton.GetComponentInChildren<BoxCollider>().enabled = leftEnabled;

        bool rightnEnabled = _currentPage < PageCount - 1;
        _rightButton.SetBool("IsActive", rightnEnabled);
        _rightButton.GetComponentInChildren<BoxCollider>().enabled = rightnEnabled;

        UpdatePageItens();
    }

    GameObject GetItem(int i)
    {
        // Creates every missing slot up to i in row-major order. With 3 columns, slot 4 gets x =
        // 1, y = 1.
        if (i >= _slots.Count)
        {
            for (int j = _slots.Count; j <= i; j++)
            {
                int x = j % _columns;
                int y = j / _columns;
                GameObject go = (GameObject) GameObject.Instantiate(_itemPrefab, GetPosition(x, y), Quaternion.identity);
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;

                if (_baseRendererOrder != null)
                {
                    Algorithm.SetSortingOrderUpTo(go, _baseRendererOrder.sortingOrder);
                }
                _slots.Add(go);
                // InitItem gets the item index for the page current at creation time. The slot is
                // later reused for other items without being initialised again.
                InitItem(go, _currentPage * ItemsPerPage + i);
            }
        }

        return _slots[i];
    }

    void UpdatePageItens()
    {
        int initialItem = _currentPage * ItemsPerPage;
        int itemOutOfLimit = initialItem + ItemsPerPage;
        int endItem = Mathf.Min(itemOutOfLimit, ItemsCount);

        // Removes slots past the page's last item, working from the end. For example, with 8
        // items, 6 per page and 6 slots, page 1 runs i from 11 down to 8 and leaves 2 slots.
        for (int i = initialItem + _slots.Count - 1; i >= endItem; i--)
        {
            GameObject go = _slots[i - initialItem];
            GameObject.Destroy(go);
            _slots.RemoveAt(i - initialItem);
        }

        // Reuses or creates a slot for each item on the page and fills it through SetItem.
        for (int i = initialItem; i < endItem; i++)
        {
            GameObject go = GetItem(i - initialItem);
            SetItem(go, i);
        }
    }

    void DestroyItems()
    {
        for (int i = _slots.Count - 1; i >= 0 ; i--)
        {
            GameObject go = _slots[i];
            GameObject.Destroy(go);
            _slots.RemoveAt(i);
        }
    }

    /// <summary>
    /// Only plays the closing animation on the elements. The object stays active and its slots are
    /// kept.
    /// </summary>
    public void Close()
    {
        SetElements(false);
    }

    public void Show()
    {
        SetActivity(true);
    }

    public void Hide()
    {
        SetActivity(false);
    }

    void SetElements(bool active)
    {
        for (int i = 0; i < _elements.Count; i++)
        {
            _elements[i].SetBool("IsActive", active);
        }
    }

    public void SetActivity(bool active)
    {
        gameObject.SetActive(active);
        SetElements(active);

        if (active)
        {
            UpdatePage();
        }
        else
        {
            // Destroying the slots on hide means the next Show recreates them from the prefab.
            DestroyItems();
        }
    }

    Vector3 GetPosition(int x, int y)
    {
        // Steps from the top-left cell centre by whole cells, with y growing downward.
        var initial = InitialPosition(transform);
        var self = transform.position;
        var scale = transform.lossyScale;

        float width = _areaSize.x * scale.x;
        float height = _areaSize.y * scale.y;

        float dx = width / _columns;
        float dy = height / _rows;

        return initial + new Vector3(x * dx, -y * dy, 0);
    }

    Vector3 InitialPosition(Transform transform)
    {
        var self = transform.position;
        var scale = transform.lossyScale;

        float width = _areaSize.x * scale.x;
        float height = _areaSize.y * scale.y;

        float itemWidth = width / _columns;
        float itemHeight = height / _rows;

        // Returns the centre of the top-left cell. For example, a 3 by 2 area at scale 1 with 3
        // columns and 2 rows gives 1 by 1 cells and an offset of (-1, 0.5) from this transform.
        return transform.position + new Vector3((itemWidth - width) / 2, (height - itemHeight) / 2, 0);
    }

    Vector3 ItemPosition(int id, Transform transform)
    {
        int initialItem = _currentPage * ItemsPerPage;
        int item = id - initialItem;
        // The double modulo wraps negative positions into range. For example, item -1 with 3
        // columns gives x = (-1 % 3 + 3) % 3 = 2.
        int x = ((item % _columns) + _columns) % _columns;
        int y = ((item / _columns) % _rows + _rows) % _rows;

        if (x < 0)
        {
            return GetPosition(-1, y);
        }
        else if (x > _columns)
        {
            return GetPosition(_columns, y);
        }
        else
        {
            return GetPosition(x, y);
        }
    }

    public void OnDrawGizmos()
    {
        var self = transform.position;
        var scale = transform.lossyScale;

        Vector2 size = _areaSize;
        size.x *= scale.x;
        size.y *= scale.y;
        Vector3 rectSize = new Vector3(size.x / 2, size.y / 2);

        Vector3 min = self - rectSize;
        Vector3 max = self + rectSize;
        DrawRect(min, max, Color.yellow);

        // Marks where each cell of the current page sits, whether or not a slot exists there.
        int initialItem = _currentPage * ItemsPerPage;
        for (int i = 0; i < ItemsPerPage; i++)
        {
            DebugX(ItemPosition(initialItem + i, transform), transform.lossyScale.magnitude * .1f);
        }
    }

    void DrawRect(Vector3 min, Vector3 max, Color color)
    {
        // Joins each of min and max to the two mixed corners, drawing the four edges of the area.
        Debug.DrawLine(min, new Vector3(min.x, max.y, max.z), color);
        Debug.DrawLine(min, new Vector3(max.x, min.y, max.z), color);
        Debug.DrawLine(max, new Vector3(min.x, max.y, min.z), color);
        Debug.DrawLine(max, new Vector3(max.x, min.y, min.z), color);
    }

    void DebugX(Vector3 pos, float size)
    {
        Debug.DrawRay(pos + (Vector3.left + Vector3.up) * size / 2, (Vector3.right + Vector3.down) * size, Color.red);
        Debug.DrawRay(pos + (Vector3.right + Vector3.up) * size / 2, (Vector3.left + Vector3.down) * size, Color.red);
    }
}
