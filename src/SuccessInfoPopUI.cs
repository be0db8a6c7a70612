/*
 * Shows a result popup for an item after an enchant, make, awake or upgrade. A caller passes a
 * close callback to SetOnPopupCloseDelegate and opens the popup with SetItem or SetMakeItem.
 * SetItem looks the item up by unique ID and fills the popup one frame later. SetMakeItem first
 * plays a craft animation and then fills the same popup after a four-second delay. Awake must run
 * before either call, because it creates the mini item view and the effect instances that both
 * paths use. On close, the popup runs the callback, hides the craft effect, asks ItemTask to check
 * craft items and refreshes Craft_ItemUI if it is open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SuccessInfoPopUI : GeneralUI
{
    /// <summary>
    /// Each value is an index into sprite_list, so the order here must match the order of the Add
    /// calls in InitSprite.
    /// </summary>
    private enum ITEM_SPRITE_TYPE
    {
        HIDE_ALL            = -1,
        ENCHANT_MAX         = 0,
        COSTUME,
        AVATAR,
        GEM,
        SKILL,
        RUNE,
        CRAFT,
        USE,
        SET,
        UPDOWN_ARROW,
    }

    public enum SUCCESS_INFO_POPUP_TYPE
    {
        SUCCESS_INFO_POPUP_ENCHANT  = 0,
        SUCCESS_INFO_POPUP_MAKE,
        SUCCESS_INFO_POPUP_AWAKE,
        SUCCESS_INFO_POPUP_UPGRADE,
    }

    public delegate void OnPopupCloseDelegateImpl();

    // -------------------------------------------------------------------- //
    // variable

    public GameObject groupUI;
    public GameObject Spr_ResultMark;
    public GameObject panel;

    public UILabel        enchant_title;
    public UILabel        make_title;
    public UILabel        awake_title;
    public UILabel        upgrade_title;
    private ItemObject_Mini   itemObject_mini;
    public UILabel        item_name;
    public UILabel        character_class;
    public UILabel        item_type;
    public UILabel        enchant_level;

    public UILabel        status_name;
    public UILabel        status_value;
    public UILabel        user_class;
    public UILabel        type;

    public UISprite      enchat_max;
    public UISprite      costume;
    public UISprite      avatar;
    public UISprite      gem;
    public UISprite      skill;
    public UISprite      rune;

    public UISprite      craft;
    public UISprite      use;
    public UISprite      set;
    public UISprite      up_or_down_arrow;
    public Vector3       enchant_effect_back_offset = Vector3.zero;
    public Vector3       enchant_effect_back_scale = Vector3.one;
    public Vector3       enchant_effect_front_offset = Vector3.zero;
    public Vector3       enchant_effect_front_scale = Vector3.one;
    public Vector3       craft_effect_back_offset = new Vector3(0,0,-5);
    public GameObject    enchant_effect_back;       // 변수 명명규칙 지키지 않았다. 중요한건 수정 요청 파라메터 명이랑 유니티 프리팹에서 쓰는 이름이랑 같아야 해서 이렇게 명

    public GameObject    enchant_effect_front;       // 변수 명명규칙 지키지 않았다. 중요한건 수정 요청 파라메터 명이랑 유니티 프리팹에서 쓰는 이름이랑 같아야 해서 이렇게 명
    public GameObject    craft_Ani;

    public GameObject    craft_effect_back;       // 변수 명명규칙 지키지 않았다. 중요한건 수정 요청 파라메터 명이랑 유니티 프리팹에서 쓰는 이름이랑 같아야 해서 이렇게 명

    public AudioSource          effectSound;
    public AudioSource          effectSound2;

    protected    OnPopupCloseDelegateImpl  OnPopupCloseDelegate;

    /// <summary>
    /// InitSprite rebuilds this list on every call, always in the same order, so that the
    /// ITEM_SPRITE_TYPE casts select the right sprite.
    /// </summary>
    private List<UISprite> sprite_list = new List<UISprite>();

    // -------------------------------------------------------------------- //
    // MonoBehaviour

    private void OnEnable()
    {
        // Runs each time the popup is enabled, so a change to the effect volume setting also
        // applies to later openings.
        if (effectSound)
        {
            effectSound.volume = Singleton<EtSoundMng>.Instance.effectVolume;
        }

        if (effectSound2)
        {
            effectSound2.volume = Singleton<EtSoundMng>.Instance.effectVolume;
        }

        if (audio)
        {
            audio.volume = Singleton<EtSoundMng>.Instance.effectVolume;
        }
    }

    private void Awake()
    {
        // Creates a copy of the shared ItemObject_Mini UI under this popup's child of the same
        // name and keeps its component for SetDnItem.
        GameObject itemCommonUI = MonoSingleton<UIManager>.instance.GetCommonUIObj(CommonUIList.ItemObject_Mini);
        GameObject itemObjectPanel = SundriesFunc.FindChildObject(this.gameObject, "ItemObject_Mini");

        itemCommonUI = DnGUITools.AddChildItem(itemObjectPanel, itemCommonUI);
        itemObject_mini = itemCommonUI.GetComponent<ItemObject_Mini>();

        // Each call replaces the inspector prefab reference with an inactive instance parented
        // under panel, or with null if loading fails; later code only toggles these instances.
        enchant_effect_back  = LoadEnchantEffect(enchant_effect_back,  enchant_effect_back_offset, enchant_effect_back_scale);
        enchant_effect_front = LoadEnchantEffect(enchant_effect_front, enchant_effect_front_offset, enchant_effect_front_scale);
        craft_effect_back = LoadEnchantEffect(craft_effect_back,  craft_effect_back_offset, Vector3.one);

        if (craft_Ani)
            craft_Ani.gameObject.SetActive(false);
    }

    /// <summary>
    /// The close callback runs after base.Close, and the craft cleanup runs after the callback.
    /// </summary>
    protected override void Close()
    {
        base.Close();
        if (OnPopupCloseDelegate != null)
        {
            OnPopupCloseDelegate();
        }
        if (craft_effect_back)
            craft_effect_back.gameObject.SetActive(false);

        Craft_ItemUI craftUI;

        Task<ItemTask>.Instance.ReqIsCraftItem();

        // Craft_ItemUI is refreshed only while it is active, so its list matches the result just
        // shown.
        if (MonoSingleton<UIManager>.instance.IsActiveUI(UIList.Craft_ItemUI))
        {
            craftUI = MonoSingleton<UIManager>.instance.GetUIComponent<Craft_ItemUI>(UIList.Craft_ItemUI);
            if (craftUI)
                craftUI.UpdateItemList();
        }
    }

    //=========================================================================================
    public override void StackOpen()
    {
        base.StackOpen();
    }

    IEnumerator InitPopup(DnItem item, SUCCESS_INFO_POPUP_TYPE open_type, float optionValue)
    {
        // Waits one frame so the UI can update before the sprites, labels and effects are set.
        yield return null;      // for UI invalidate

        InitSprite(item, open_type);
        InitLabel(item, open_type, optionValue);

        // Only the enchant result turns on the enchant effects; the make, awake and upgrade
        // results leave them hidden.
        if (open_type == SUCCESS_INFO_POPUP_TYPE.SUCCESS_INFO_POPUP_ENCHANT)
        {
            if (enchant_effect_back != null)
            {
                enchant_effect_back.SetActive(true);
            }

            if (enchant_effect_front != null)
            {
                enchant_effect_front.SetActive(true);
            }
        }
    }

    void InitSprite(DnItem item, SUCCESS_INFO_POPUP_TYPE open_type)
    {
        if (item == null)
        {
            Debug.LogError    ("InitSprite's item is null !!!");
            return;
        }

        sprite_list.Clear();
        sprite_list.Add(enchat_max);
        sprite_list.Add(costume);
        sprite_list.Add(avatar);
        sprite_list.Add(gem);
        sprite_list.Add(skill);
        sprite_list.Add(rune);
        sprite_list.Add(craft);
        sprite_list.Add(use);
        sprite_list.Add(set);
        sprite_list.Add(up_or_down_arrow);

        // Hides every sprite first, so a sprite left on by an earlier item does not stay visible.
        for (int index = 0; index < sprite_list.Count; ++index)     
        {
            sprite_list[index].enabled = false; 
        }

        // Only costume, gem, special gem, rune, rune material, rune recipe and skill stone items
        // get a type sprite; all other types keep every type sprite hidden. For example,
        // _RuneRecipe turns on the RUNE sprite, which is index 5.
        switch (item.m_ItemType)
        {
            case DnItem.ItemType._Accessory        : break;
            case DnItem.ItemType._Cash             : break;
            case DnItem.ItemType._CharacterColor   : break;
            case DnItem.ItemType._Costume          : sprite_list[(int)ITEM_SPRITE_TYPE.COSTUME].enabled = true;                                 break;
            case DnItem.ItemType._Deco             : break;
            case DnItem.ItemType._EncantStone      : break;
            case DnItem.ItemType._Gem              : sprite_list[(int)ITEM_SPRITE_TYPE.GEM].enabled = true;                                     break;
            case DnItem.ItemType._GoblinEgg        : break;
            case DnItem.ItemType._Gold             : break;
            case DnItem.ItemType._HumanBody        : break;
            case DnItem.ItemType._ItemColor        : break;
            case DnItem.ItemType._Key              : break;
            case DnItem.ItemType._Material         : break;
            case DnItem.ItemType._Parts            : break;
            case DnItem.ItemType._Plant            : break;
            case DnItem.ItemType._Projectile       : break;
            case DnItem.ItemType._RandomBox        : break;
            case DnItem.ItemType._Rune             : sprite_list[(int)ITEM_SPRITE_TYPE.RUNE].enabled = true;                                    break;
            case DnItem.ItemType._RuneMaterial     : sprite_list[(int)ITEM_SPRITE_TYPE.RUNE].enabled = true;                                    break;
            case DnItem.ItemType._RuneRecipe       : sprite_list[(int)ITEM_SPRITE_TYPE.RUNE].enabled = true;                                    break;
            case DnItem.ItemType._SkillStone       : sprite_list[(int)ITEM_SPRITE_TYPE.SKILL].enabled = true;                                   break;
            case DnItem.ItemType._SpecialGem       : sprite_list[(int)ITEM_SPRITE_TYPE.GEM].enabled = true;                                     break;
            case DnItem.ItemType._Star             : break;
            case DnItem.ItemType._Weapon           : break;
            case DnItem.ItemType._None             : break;
        }

        // The enchant-max mark is independent of the item type, so it can appear alongside a type
        // sprite.
        if (item.IsEnchantMax())
        {
            sprite_list[(int)ITEM_SPRITE_TYPE.ENCHANT_MAX].enabled = true;
        }
    }

    void InitLabel(DnItem item, SUCCESS_INFO_POPUP_TYPE open_type, float optionValue)
    {
        if (item == null)
        {
            Debug.LogError    ("InitLabel's item is null !!!");
            return;
        }

        this.item_name.text = item.name;

        // All titles and the enchant level are hidden first, so only the title for open_type
        // becomes visible.
        this.enchant_title.gameObject.SetActive(false);
        this.make_title.gameObject.SetActive(false);
        this.awake_title.gameObject.SetActive(false);
        this.upgrade_title.gameObject.SetActive(false);
        this.enchant_level.gameObject.SetActive(false);

        if (open_type == SUCCESS_INFO_POPUP_TYPE.SUCCESS_INFO_POPUP_ENCHANT)
        {
            this.enchant_title.gameObject.SetActive(true);

            // Appends the enchant count to the name; for example, EnchantCount 7 turns "Sword"
            // into "Sword + 7", and a count of 0 leaves the name unchanged.
            if (item.EnchantCount > 0)
            {
                item_name.text += " + " + item.EnchantCount.ToString();
            }
            // The arrow is turned on only here, after InitSprite has hidden it, which is why
            // InitSprite must run before InitLabel.
            sprite_list[(int)ITEM_SPRITE_TYPE.UPDOWN_ARROW].enabled = true;
            this.enchant_level.gameObject.SetActive(true);
            // Inserts optionValue into localized string 10512.
            this.enchant_level.text = string.Format(Singleton<UIStringMng>.Instance.GetString(10512), optionValue.ToString());
        }
        else if (open_type == SUCCESS_INFO_POPUP_TYPE.SUCCESS_INFO_POPUP_MAKE)
        {
            this.make_title.gameObject.SetActive(true);
        }
        else if (open_type == SUCCESS_INFO_POPUP_TYPE.SUCCESS_INFO_POPUP_AWAKE)
        {
            this.awake_title.gameObject.SetActive(true);
        }
        else if (open_type == SUCCESS_INFO_POPUP_TYPE.SUCCESS_INFO_POPUP_UPGRADE)
        {
            this.upgrade_title.gameObject.SetActive(true);
        }

        type.text = DnGameAttribute.ItemType2String(item.m_ItemType);

        UIUtil.SetJobClassText (item.m_nClassID,   user_class, null);
        UIUtil.SetItemTypeText (item.m_ItemGrade, item.m_ItemType, item.m_ItemSubType, item_type);

        // Attack takes priority over defence; for example, attack 0 with defence 50 shows the
        // defence string and 50. If both are 0, both labels are cleared.
        if (item.attackValue > 0)
        {
            status_name.text  = Singleton<UIStringMng>.Instance.GetString(3221);
            status_value.text = item.attackValue.ToString();
        }
        else if (item.defenceValue > 0)
        {
            status_name.text  = Singleton<UIStringMng>.Instance.GetString(4717);
            status_value.text = item.defenceValue.ToString();
        }
        else
        {
            status_name.text = string.Empty;
            status_value.text = string.Empty;
        }
    }

    /// <summary>
    /// Instantiates the effect and places it under panel with the given local offset and scale,
    /// inactive. It returns null if the instance was not created or if Spr_ResultMark is not
    /// assigned.
    /// </summary>
    GameObject LoadEnchantEffect(GameObject fxObj, Vector3 pos, Vector3 scale)
    {
        GameObject fxObjInstant = SundriesFunc.Instantiate(fxObj);

        if (fxObjInstant == null || Spr_ResultMark == null)
        {
            Debug.LogError(fxObj.name + " effect is missing");
            return null;
        }

        fxObjInstant.transform.parent = panel.transform;
        fxObjInstant.transform.localPosition = pos;
        fxObjInstant.transform.localScale    = scale;

        fxObjInstant.SetActive(false);     

        return fxObjInstant;
    }

    public void SetOnPopupCloseDelegate(OnPopupCloseDelegateImpl func)
    {
        OnPopupCloseDelegate = func;
    }

    /// <summary>
    /// Plays the result for an item that is already in the client item list. The AudioSource is
    /// switched on here, while SetMakeItem switches it off.
    /// </summary>
    public void SetItem(Int64 itemUnique, SUCCESS_INFO_POPUP_TYPE open_type, float optionValue)
    {
        if (!this.audio.enabled)
        {
            this.audio.enabled = true;
        }

        DnItem item = CSmartList<DnItem>.FindFromUniqueID(itemUnique);
        // If no item matches the unique ID, nothing is filled in and the mini view is not updated.
        if (item == null)
        {
            Debug.LogError    ("SuccessInfoPopupUI's SetItem's item is null !!!!");
            return;
        }

        StartCoroutine(InitPopup(item, open_type, optionValue));
        itemObject_mini.SetDnItem(item);
    }

	/// <summary>
	/// Hides the result group and shows only the craft animation; InitMakePopup switches them back
	/// after the delays.
	/// </summary>
	public void SetMakeItem(DnItem dnItem, SUCCESS_INFO_POPUP_TYPE open_type)
	{
        if (this.audio.enabled)
        {
            this.audio.enabled = false;
        }
        if (craft_effect_back)
            craft_effect_back.gameObject.SetActive(false);

        if (groupUI)
            groupUI.gameObject.SetActive(false);


        if (craft_Ani)
            craft_Ani.gameObject.SetActive(true);
        
        StartCoroutine(InitMakePopup(dnItem , open_type));

 
	}

    IEnumerator InitMakePopup(DnItem dnItem, SUCCESS_INFO_POPUP_TYPE open_type)
    {
        // Timeline: at 3 seconds the craft back effect appears, at 4 seconds the animation hides
        // and the result group is shown and filled.
        yield return new WaitForSeconds(3f);

        if (craft_effect_back)
            craft_effect_back.gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);

        if (craft_Ani)
            craft_Ani.gameObject.SetActive(false);

        if (groupUI)
            groupUI.gameObject.SetActive(true);
        

        // Make results have no option value, so 0 is passed, and the enchant effects stay off
        // because open_type is not ENCHANT.
        StartCoroutine(InitPopup(dnItem, open_type, 0));

        itemObject_mini.SetDnItem(dnItem);
    }
}
