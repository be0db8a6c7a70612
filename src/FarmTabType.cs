/*
 * Holds the TabType enumeration, whose members name the farm screen's tabs, starting from None at
 * 0.
 */
using UnityEngine;
using CustomData;
using GameData_define;
using Network_define;

public class FarmTabType
{
    public enum TabType
    {
        None = 0,
        Info,
        GrowPlant,
        GrowMineral,
        Market,
        NpcList,
        NpcEmploy,
        PostRead,
        PostSend,
        Paint,
        ShoppingBasket,
        CharacterList,
    }
}
