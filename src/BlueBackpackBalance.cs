/*
 * Supplies the blue backpack's movement count and a random item pick, from a serialized Unity
 * asset in Resources when it loads, or else from a fallback that always gives 12 moves and defers
 * to ItemFactory.Random.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class TestBackpack: IBlueBackpackBalance {
    public IItem Random {
        get {
            return ItemFactory.Random;
        }
    }

    public int Moviments {
        get {
            return 12;
        }
    }
}

public class BlueBackpackBalance: MonoBehaviour, IBlueBackpackBalance {

    public const string K_DEFAULT_PATH = "GlobalData/BlueBackpackBalance";


    static IBlueBackpackBalance _default = null;

    [SerializeField]
    int _moviments = 12;

    [SerializeField]
    List<ItemsBalanceData> _items = new List<ItemsBalanceData>();

    /// <summary>
    /// When the asset loads, it becomes the reader, so its serialized _moviments and _items fields
    /// give the values.
    /// </summary>
    public static IBlueBackpackBalance StartDefaultBalanceReader () {
        var file = Resources.Load<BlueBackpackBalance>(K_DEFAULT_PATH);
        if (file != null) {
            return file;
        }
        return new TestBackpack();
    }

    public static IBlueBackpackBalance Default {
        get {
            // The reader is loaded once and cached, and later reads return the same object.
            if (_default == null) {
                _default = StartDefaultBalanceReader();
            }
            return _default;
        }
    }

    public int Moviments {
        get {
            return _moviments;
        }
    }

    public IItem Random {
        get {

            int indexItem = Weighted<int>.Random(_items);
            List<IItem> items = ItemFactory.AllItems;
            // The clamp keeps the picked index inside ItemFactory.AllItems: with 5 items, 7
            // becomes 4 and -1 becomes 0.
            return items[Mathf.Clamp(indexItem, 0, items.Count - 1)];
        }
    }

    public override string ToString() {
        return string.Format("[{0}]", string.Join(",", _items.ConvertAll(i => i.ToString()).ToArray()));
    }
    

}
