/*
 * Plain client data holders for chat entries, items, per-player state and HP. PlayerData fills its
 * bag and quickslot arrays with empty ItemData up front, so a fresh PlayerData has no null entries
 * and empty slots read as Count 0.
 */
using System.Collections.Generic;
using UnityEngine;

/*=============================================================

    Client Objects

 =============================================================*/
public class ChattingData {
    public string kind;
    public string sender;
    public string message;
}

public class ItemData {
    public Sprite Sprite;
    public int Count;
    public int Cost;

    public void Set(Sprite sprite, int count, int cost) {
        Sprite = sprite;
        Count = count;
        Cost = cost;
    }

    /// <summary>
    /// Copies the fields one by one; the Sprite reference is shared, not duplicated.
    /// </summary>
    public void Copy(ItemData data) {
        Sprite = data.Sprite;
        Count = data.Count;
        Cost = data.Cost;
    }
}

public class PlayerData {
    public ItemData[] Bag;
    public ItemData[] Quickslots;
    public List<ItemData> Skills;
    public GameActor Character;

    public int Lv;
    public int Exp;
    public int ExpMax;
    public int Gold;
    /// <summary>
    /// -1 means no target; FieldManager compares this with an index into ServerObjects.
    /// </summary>
    public int TargetID = -1;

    public PlayerData() {
        // Array sizes come from GameController limits, so BagPanel shows at most that many items.
        Quickslots = new ItemData[GameController.QuickslotLimit];
        for (int i = 0; i < Quickslots.Length; ++i) {
            Quickslots[i] = new ItemData();
        }

        Bag = new ItemData[GameController.BagLimit];
        for (int i = 0; i < Bag.Length; ++i) {
            Bag[i] = new ItemData();
        }

        Skills = new List<ItemData>();
    }
}

public class Status {
    public float HP;
    public float HPMax;
}
