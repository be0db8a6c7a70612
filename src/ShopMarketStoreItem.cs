/*
 * Shows one random-market entry and runs its shuffle animation. Awake caches the child widgets by
 * name and loads the glow prefab. SetInfo fills the icon, name, price, grade backgrounds, rune
 * decoration, sold-out state and amount from a store row, and keeps that row. StartShake hides the
 * details and, for three seconds, repeatedly removes the glow and sometimes shows a random icon
 * with a new glow. EndShake then calls SetInfo again with the kept row, so SetInfo must have run
 * before StartShake. While m_bShakeActive is set, selection is ignored and the sold-out state is
 * left unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMarketStoreItem : MonoBehaviour
{
    /// <summary>
    /// Background sprite names: the first is used while shaking and for entries shown as available,
    /// the second for entries shown as sold out.
    /// </summary>
    const string NORMAL_ICON_BG_STR = "common_ListButton_N";
    const string SOLDOUT_ICON_BG_STR = "common_ListButton_02";

    /// <summary>
    /// Store row last passed to SetInfo; EndShake, BuyStateCheck and OnSelectItem all read it.
    /// </summary>
    THitemstore m_ItemInfo;

    UISprite m_ItemIcon;
    UISprite m_PurchaseIcon;
    UISlicedSprite m_ItemBG;
    UILabel m_ItemPrice;
    UILabel m_VipLabel;
    UILabel m_ItemName;
    UILabel m_Amount;

    GameObject m_VipUI;
    GameObject m_SoldOutUI;

    /// <summary>
    /// Preview item built in OnSelectItem and kept as a child of this entry, so selecting the same
    /// item again reuses it.
    /// </summary>
    DnItem dnItem;
    
    /// <summary>
    /// Glow instance currently parented under this entry; null when none is shown.
    /// </summary>
    GameObject m_ShakeEffect;
    /// <summary>
    /// Glow prefab loaded in Awake; each glow instance is cloned from it, and ResetShake draws
    /// nothing when it failed to load.
    /// </summary>
    GameObject s_ShakeEffect;
    float mShakeTimeLength;
    float mShakeTime;
    /// <summary>
    /// Store rows with _CategoryID 3, filled by StartShake; ResetShake picks its random icons from
    /// them.
    /// </summary>
    List<ITableHeader> m_ShakelistResult;
    /// <summary>
    /// ResetShake rolls a value from 0 to 7, and rolls below this count show a glow and icon, so 3
    /// gives a 3 in 8 chance per tick.
    /// </summary>
    int EFFECT_PROBABILITY = 3;
    /// <summary>
    /// True from StartShake until EndShake has finished its final SetInfo.
    /// </summary>
    bool m_bShakeActive;
    UISprite mRuneDecoIcon;
    UISlicedSprite m_GradeBG;
    UISlicedSprite m_GradeBG2;

    void Awake()
    {
        m_ItemIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon", false);
        m_PurchaseIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "PurchaseIcon", false);
        m_ItemBG = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "StoreItemBG", false);
        m_ItemPrice = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Price", false);
        m_VipLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "VipLabel", false);
        m_ItemName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "ItemName", false);
        m_Amount = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Amount", false);
        m_VipUI = SundriesFunc.FindChildObject(gameObject, "Vip");
        m_SoldOutUI = SundriesFunc.FindChildObject(gameObject, "SoldOut");
        mRuneDecoIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "RuneDecoIcon", false);
        m_GradeBG = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "IconBack", false);
        m_GradeBG2 = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "IconBack2", false);

        if (s_ShakeEffect == null)
            s_ShakeEffect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Actor/dungeon/dungeon_ui_glow/dungeon_ui_glow_01_04_prefab");
    }

    public void StartShake()
    {
        // Set first so that SetInfo, OnSelectItem and the sold-out logic all see the shake as
        // running.
        m_bShakeActive = true;

        // Hides the detail widgets so only the icon changes during the shuffle; SetInfo shows each
        // one again as the row requires.
        if (m_SoldOutUI)
            m_SoldOutUI.gameObject.SetActiveRecursively(false);

        if (m_ItemBG)
            m_ItemBG.spriteName = NORMAL_ICON_BG_STR;

        if (m_PurchaseIcon)
            m_PurchaseIcon.gameObject.SetActiveRecursively(false);

        if (m_ItemPrice)
            m_ItemPrice.gameObject.SetActiveRecursively(false);

        if (m_ItemName)
            m_ItemName.gameObject.SetActiveRecursively(false);

        if (mRuneDecoIcon)
            mRuneDecoIcon.gameObject.SetActiveRecursively(false);

        if (m_Amount)
            m_Amount.gameObject.SetActiveRecursively(false);

        if (m_GradeBG)
            m_GradeBG.gameObject.SetActiveRecursively(false);

        if (m_GradeBG2)
            m_GradeBG2.gameObject.SetActiveRecursively(false);

        // Shuffle pool: every ItemStore row whose _CategoryID equals 3, read again on each start.
        m_ShakelistResult = Singleton<DnTableMng>.Instance.Value2ItemList<int>("ItemStore", "_CategoryID", 3, false, false);

        // The interval is rolled once per start, so one shuffle ticks at a steady pace; at 0.07
        // seconds it fires about 43 times before EndShake runs at three seconds.
        InvokeRepeating("InitShake",0.0f, Random.Range(0.05f,0.1f) );
        
        Invoke("EndShake", 3.0f);

        // Turns on ShopSubTab's ForceRenewalOut panel for the length of the shuffle; EndShake
        // turns it off.
        ShopSubTab.Instance.SetForceRenewalOut(true);
    }

    void EndShake()
    {
        // fianl initialize
        CancelInvoke("InitShake");

        // SetInfo runs while the flag is still true, so it draws a glow if none is left and does
        // not touch the sold-out overlay; the flag is cleared only afterwards.
        SetInfo(m_ItemInfo);

        m_bShakeActive = false;

        ShopSubTab.Instance.SetForceRenewalOut(false);
        
    }

    public void InitShake()
    {
        // Detaching first takes the glow out of the hierarchy at once, because Destroy only
        // removes the object at the end of the frame.
        if (m_ShakeEffect != null)
        {
            m_ShakeEffect.transform.parent = null;
            Destroy(m_ShakeEffect);
            m_ShakeEffect = null;
        }

        ResetShake();
    }
    void DrawShakeEffect()
    {
        // Creates a glow only when none exists, so repeated calls from SetInfo never stack
        // instances.
        if (m_ShakeEffect == null)
        {
            m_ShakeEffect = (GameObject)SundriesFunc.Instantiate(s_ShakeEffect);
            if (m_ShakeEffect != null)
            {
                SundriesFunc.ChangeLayer(m_ShakeEffect, "gui", null);
                m_ShakeEffect.transform.parent = transform;
                m_ShakeEffect.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
                m_ShakeEffect.transform.localRotation = Quaternion.Euler(new Vector3(90.0f, 0.0f, 0.0f));
                m_ShakeEffect.transform.localScale = new Vector3(128.0f, 128.0f, 128.0f);

            }
        }
    }

    void ResetShake()
    {
        // Integer Random.Range excludes its upper bound, so only rolls 0, 1 and 2 pass; on other
        // ticks the glow stays removed and the icon keeps its last image.
        int nRandomProbability = Random.Range(0, 8);
        if (nRandomProbability < EFFECT_PROBABILITY && s_ShakeEffect != null)
        {
            DrawShakeEffect();

            // Any row of the pool may be picked, but the icon changes only if that row's item
            // exists and has a non-empty icon name.
            int nIndex = Random.Range(0, m_ShakelistResult.Count);
            THitemstore tableData = m_ShakelistResult[nIndex] as THitemstore;

            THitem t_Item = Singleton<DnTableMng>.Instance.GetItem<THitem>(tableData._ItemID, false);
            if (t_Item != null && t_Item._IconName.Length > 0)
            {
                m_ItemIcon.atlas = DnGUITools.GetUIAtlas(t_Item._AtlasName);
                SundriesFunc.ChangeSpriteIcon(m_ItemIcon, t_Item._IconName, 0.0f, true);
            }

        }
    }

    /// <summary>
    /// Rebuilds the whole entry from a store row; EndShake calls it again with the kept row.
    /// </summary>
    public void SetInfo(THitemstore itemInfo)
    {
        if (m_bShakeActive)
            DrawShakeEffect();

        m_ItemInfo = itemInfo;

        string iconName = null;
        string itemName = null;
        int itemID = 0;

        // The item ID falls back from _ItemID to _RandomBoxID, and stays 0 when both are 0 or
        // less.
        if (m_ItemInfo._ItemID > 0)
            itemID = m_ItemInfo._ItemID;
        else if (m_ItemInfo._RandomBoxID > 0)
            itemID = m_ItemInfo._RandomBoxID;

        // If no item row is found, the icon is left unchanged and the grade and rune block below
        // is skipped.
        THitem tableItem = Singleton<DnTableMng>.Instance.GetItem<THitem>(itemID, false);
        if (tableItem != null)
        {
            iconName = tableItem._IconName;

            m_ItemIcon.atlas = DnGUITools.GetUIAtlas(tableItem._AtlasName);
            SundriesFunc.ChangeSpriteIcon(m_ItemIcon, iconName, 0.0f, true);
        }

        itemName = DnItem.GetItemName(itemID);

        if (m_ItemName && itemName != null)
        {
            m_ItemName.gameObject.SetActiveRecursively(true);
            m_ItemName.text = itemName;
        }

        if (m_PurchaseIcon)
            m_PurchaseIcon.gameObject.SetActiveRecursively(true);

        // The price goes back to white on every call, and the switch below turns it red only when
        // the player holds less than the price, for example 900 gold against a price of 1000.
        if (m_ItemPrice)
        {
            m_ItemPrice.gameObject.SetActiveRecursively(true);
            m_ItemPrice.color = Color.white;
        }

        if (tableItem != null)
        {
            // Rune and rune-recipe icons are forced to 60 by 60 with a decoration sprite on top;
            // other items take the sprite's own pixel size and hide the decoration.
            if (tableItem._ItemType == (uint)DnItem.FigureType.EQUIP_RUNE ||
                tableItem._ItemType == (uint)DnItem.FigureType.RUNE_RECIPE)
            {
                m_ItemIcon.transform.localScale = new Vector3(60.0f, 60.0f, 1.0f);
                mRuneDecoIcon.gameObject.SetActiveRecursively(true);
                mRuneDecoIcon.enabled = true; ;

                if (tableItem._ItemType == (uint)DnItem.FigureType.RUNE_RECIPE)
                    mRuneDecoIcon.spriteName = DnGameAttribute.GetRuneRecipeDecoSpriteName();
                else
                {
                    // For an equipped rune, the decoration comes from the rune row reached through
                    // the item's _SetID; if that row is missing, the sprite name keeps its
                    // previous value.
                    THrune tableRune = Singleton<DnTableMng>.Instance.GetItem<THrune>(tableItem._SetID, false) as THrune;
                    if (tableRune != null)
                        mRuneDecoIcon.spriteName = DnGameAttribute.GetRuneTypeDecoSpriteName((DnItem.RunType)tableRune._RuneType);
                }
            }
            else
            {
                m_ItemIcon.MakePixelPerfect();
                mRuneDecoIcon.gameObject.SetActiveRecursively(false);
                mRuneDecoIcon.enabled = false;
            }

            // Each grade background is shown only when the grade maps to a non-empty sprite name;
            // otherwise it is hidden.
            string spriteName = DnGameAttribute.GetItemGradeColorSprite((DnItem.ItemGrade)tableItem._ItemGrade);
            if (m_GradeBG)
            {
                if (spriteName != null && spriteName.Length > 0)
                {
                    m_GradeBG.gameObject.SetActiveRecursively(true);
                    m_GradeBG.spriteName = spriteName;
                }
                else
                {
                    m_GradeBG.gameObject.SetActiveRecursively(false);
                }
            }

            spriteName = DnGameAttribute.GetItemGradeBGColorSprite((DnItem.ItemGrade)tableItem._ItemGrade);
            if (m_GradeBG2)
            {
                if (spriteName != null && spriteName.Length > 0)
                {
                    m_GradeBG2.gameObject.SetActiveRecursively(true);
                    m_GradeBG2.spriteName = spriteName;
                }
                else
                {
                    m_GradeBG2.gameObject.SetActiveRecursively(false);
                }
            }
        }

        // Price types other than Cash, Gold and Star leave the purchase icon as it was and the
        // price white.
        switch ((WealthType)m_ItemInfo._PriceType)
        {
            case WealthType.Cash:
                SundriesFunc.ChangeSpriteIcon(m_PurchaseIcon, DnGameAttribute.GetWealthTypeIconName(WealthType.Cash), 0.0f, true);
                if (Task<PlayerTask>.Instance.Inventory.Cash < m_ItemInfo._PriceAmount)
                    m_ItemPrice.color = Color.red;
                break;
            case WealthType.Gold:
                SundriesFunc.ChangeSpriteIcon(m_PurchaseIcon, DnGameAttribute.GetWealthTypeIconName(WealthType.Gold), 0.0f, true);
                if (Task<PlayerTask>.Instance.Inventory.Gold < m_ItemInfo._PriceAmount)
                    m_ItemPrice.color = Color.red;
                break;
            case WealthType.Star:
                SundriesFunc.ChangeSpriteIcon(m_PurchaseIcon, DnGameAttribute.GetWealthTypeIconName(WealthType.Star), 0.0f, true);
                if (Task<PlayerTask>.Instance.Inventory.Star < m_ItemInfo._PriceAmount)
                    m_ItemPrice.color = Color.red;
                break;
        }

        m_ItemPrice.text = m_ItemInfo._PriceAmount.ToString();

        // The VIP marker is hidden on every call.
        if (m_VipUI)
            m_VipUI.gameObject.SetActiveRecursively(false);

        if (m_SoldOutUI)
        {
            // Skipped during the shake, when StartShake has already hidden the overlay and set the
            // normal background. When CanBuyRandomItemByTableID returns true for this row, the
            // sold-out background and overlay are shown; otherwise the normal background is shown.
            if (!m_bShakeActive)
            {
                bool isSoldOut = Task<ItemStoreTask>.Instance.RandomItem.CanBuyRandomItemByTableID(m_ItemInfo.TableID);
                if (isSoldOut)
                {
                    if (m_ItemBG)
                        m_ItemBG.spriteName = SOLDOUT_ICON_BG_STR;

                    m_SoldOutUI.gameObject.SetActiveRecursively(true);
                }
                else
                {
                    if (m_ItemBG)
                        m_ItemBG.spriteName = NORMAL_ICON_BG_STR;

                    m_SoldOutUI.gameObject.SetActiveRecursively(false);
                }
            }
        }

        // A positive _Amount is shown as a plain number; zero or less hides the label.
        if (m_ItemInfo._Amount > 0)
        {
            if (m_Amount)
            {
                m_Amount.gameObject.SetActiveRecursively(true);
                m_Amount.text = string.Format("{0}", m_ItemInfo._Amount);
            }
        }
        else
        {
            if (m_Amount)
                m_Amount.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Runs before buying and returns false after showing one message. It checks for a full
    /// inventory first, then compares the currency named by _PriceType against _PriceAmount; any
    /// other price type passes.
    /// </summary>
    public bool BuyStateCheck()
    {
        if (Task<PlayerTask>.Instance.Inventory.IsInventoryFull == true)
        {
            MessageBoxUI.Show(string.Empty, Singleton<UIStringMng>.Instance.GetString(5653));
            return false;
        }

        switch ((WealthType)m_ItemInfo._PriceType)
        {
            case WealthType.Cash:
                if (Task<PlayerTask>.Instance.Inventory.Cash < m_ItemInfo._PriceAmount)
                {
                    // A cash shortfall opens the not-enough box with the DragonStone type and the
                    // full price, gold uses the Gold type, and stars show only a plain message.
                    CashStoreNotEnoughMessageBox cashStoreNotEnoughMessageBox = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
                    cashStoreNotEnoughMessageBox.Set(PurchaseType.DragonStone, m_ItemInfo._PriceAmount, string.Empty);
                    return false;
                }
                break;
            case WealthType.Gold:
                if (Task<PlayerTask>.Instance.Inventory.Gold < m_ItemInfo._PriceAmount)
                {
                    CashStoreNotEnoughMessageBox cashStoreNotEnoughMessageBox = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
                    cashStoreNotEnoughMessageBox.Set(PurchaseType.Gold, m_ItemInfo._PriceAmount, string.Empty);
                    return false;
                }
                break;
            case WealthType.Star:
                if (Task<PlayerTask>.Instance.Inventory.Star < m_ItemInfo._PriceAmount)
                {
                    MessageBoxUI.Show(string.Empty, Singleton<UIStringMng>.Instance.GetString(10867));
                    return false;
                }
                break;
        }
        return true;
    }

    void OnSelectItem(bool selected)
    {
        // Ignores deselection and any selection made while the shake is running.
        if (selected == false || m_bShakeActive)
            return;

        // Registers this entry as the store's current selection before the info window opens.
        CashStoreUI.Instance.m_kSelectMarketStoreItem = this;

        int itemID = 0;
        if (m_ItemInfo._ItemID > 0)
            itemID = m_ItemInfo._ItemID;
        else if (m_ItemInfo._RandomBoxID > 0)
            itemID = m_ItemInfo._RandomBoxID;

        DnItemNetSimple itemInfo = new DnItemNetSimple(0, itemID, 0);

        // The preview item is reused until the entry's item changes.
        if (dnItem == null || dnItem.m_nClassID != itemID)
        {
            // The old preview is destroyed before a new one replaces it, so at most one preview
            // hangs under this entry.
            if (dnItem != null)
                Destroy(dnItem.gameObject);
            dnItem = DnItem.Create(itemInfo, false);
        }

        // If DnItem.Create yields null, no window opens, but the selection set above stays.
        if (dnItem == null)
            return;

        dnItem.transform.parent = transform;

        // Passes the local actor's body part for the preview, together with the preview itself,
        // the store type and the row's TableID, to the info window.
        DnItem itemInBody = DnActor.s_LocalActor.PartsBody.GetParts(dnItem);
        ItemInfoUI.Instance.Open(itemInBody, dnItem, CashStoreUI.Instance.mStoreType, m_ItemInfo.TableID);
    }
}
