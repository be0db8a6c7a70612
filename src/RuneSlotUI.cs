/*
 * Shows one rune slot of an equipment panel. Init stores the slot's network data, creates a
 * display item when the rune id is nonzero, looks up its rune table row and calls Disp. Disp shows
 * a lock on closed slots and the icon, grade background and type decoration when an item exists. A
 * click on an open, filled slot opens the item info panel. A click on a closed slot asks the rune
 * task to open it.
 */
using System;
using UnityEngine;

public class RuneSlotUI : MonoBehaviour
{
    private UISprite runeIcon;

    private UISprite backGround;

    private UISprite lockIcon;

    private UISprite iconBack;

    private UISprite typeIcon;

    private bool isOpen;

    private DnRuneNet runeNet;

    private DnItem item;

    private THrune thRune;

    private int slotIndex;

    private EquipRuneInfoUI equipRuneInfoUI;

    private void Awake()
    {
        this.runeIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "Icon", false);
        this.backGround = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "Back", false);
        this.lockIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "Lock", false);
        this.iconBack = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "IconBack", false);
        this.typeIcon = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "RuneTypeIcon", false);
        this.iconBack.enabled = false;
        this.runeIcon.enabled = false;
        this.runeNet = null;
        this.item = null;
    }

    /// <summary>
    /// Destroys the item object that Init created. Until Init runs again, item is null, so clicks
    /// on an open slot do nothing.
    /// </summary>
    private void OnDisable()
    {
        if (this.item != null)
        {
            UnityEngine.Object.Destroy(this.item.gameObject);
        }
        this.item = null;
    }

    public void Init(EquipRuneInfoUI getEquipRuneInfoUI, DnRuneNet getRuneNet, int slotIndex)
    {
        this.equipRuneInfoUI = getEquipRuneInfoUI;
        this.runeNet = getRuneNet;
        this.isOpen = getRuneNet.m_bOpen;
        this.slotIndex = slotIndex;
        Debug.Log(getRuneNet.m_bOpen);
        // A rune id of 0 marks an empty slot: no item is created and thRune keeps its earlier
        // value.
        if (this.runeNet.m_nRuneID == 0)
        {
            this.item = null;
        }
        else
        {
            this.item = DnItem.Create(this.runeNet.m_nRuneID, 0, 1, 0, 0, 0L, null, false, false);
            // Set together with item, so Disp can read _RuneType whenever item is non-null.
            this.thRune = Singleton<DnTableMng>.Instance.GetItem<THrune>(this.runeNet.m_nRuneID, false);
        }
        this.Disp();
    }

    private void Disp()
    {
        // Every optional widget is hidden first, so a slot that has become empty since an earlier
        // call shows no stale icon.
        this.lockIcon.enabled = !this.isOpen;
        this.runeIcon.enabled = false;
        this.iconBack.enabled = false;
        this.typeIcon.enabled = false;
        if (this.item != null)
        {
            this.runeIcon.atlas = DnGUITools.GetUIAtlas(this.item.m_szAtlasName);
            this.runeIcon.spriteName = this.item.m_IconName;
            this.runeIcon.enabled = true;
            this.iconBack.spriteName = DnGameAttribute.GetRuneGradeColorSprite(this.item.m_ItemGrade);
            this.iconBack.enabled = true;
            this.typeIcon.spriteName = DnGameAttribute.GetRuneTypeDecoSpriteName((DnItem.RunType)this.thRune._RuneType);
            this.typeIcon.enabled = true;
        }
    }

    private void OnClick()
    {
        if (this.isOpen)
        {
            if (this.item == null)
            {
                return;
            }
            // The fourth Open argument is true only for the local player's own actor while the
            // rank panel is inactive, and false otherwise.
            if (this.equipRuneInfoUI.IsMyActor() && !RankUI.Instance.gameObject.active)
            {
                ItemInfoUI.Instance.Open(this.item, this.item, false, true, true);
            }
            else
            {
                ItemInfoUI.Instance.Open(this.item, this.item, false, false, true);
            }
            return;
        }
        else
        {
            // A closed slot can only be opened in the village scene and, when CharInfoUI exists,
            // only while its object is active.
            if (DnMainFrame.sceneType != DnMainFrame.SceneType.village)
            {
                return;
            }
            if (CharInfoUI._IS_INSTANCED && !CharInfoUI.Instance.gameObject.active)
            {
                return;
            }
            Task<RuneTask>.Instance.OpenRuneSlot(DnActor.s_LocalActor, this.slotIndex);
            return;
        }
    }
}
