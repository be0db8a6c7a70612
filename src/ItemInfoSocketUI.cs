/*
 * Draws one gem socket row: an icon, a name line and a background. Each public setter first calls
 * Init to find the three child widgets again by name, so no setup order is required. SetSocketInfo
 * shows either an empty slot naming the gem kind the item accepts, or the installed gem's
 * grade-coloured name, enchant level, effect text and icon. SetLock shows a locked slot instead.
 * initSize applies the big or small layout.
 */
using System;
using UnityEngine;

public class ItemInfoSocketUI : MonoBehaviour
{
    UISprite mGemIcon;
    UILabel  mGemName;
    UISlicedSprite mBG;

    /// <summary>
    /// Filled by SetSocketInfo for an installed gem, using NGUI [RRGGBB]text[-] colour markup.
    /// </summary>
    string mItemName, mEffectName;

    
    /// <summary>
    /// Runs on every setter call, so the widget fields always come from the current child objects.
    /// </summary>
    void Init()
    {
        mGemIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "GemIcon", false);
        mGemName = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "GemName", false);
        mBG = SundriesFunc.GetComponentInChildren<UISlicedSprite>(this.gameObject, "SocketBG", false);
    }

	// Update is called once per frame
    void Update()
    {
	
	}

    public void SetSocketInfo(DnItemNet.GemInfo kGemInfo, DnItem kDnItem, bool bBigSize = false)
    {
        Init();

        initSize(bBigSize);

        //해당 아이템에 넣을 수 있는 것인가 검사해서 넣을 수 없으면 틀을 그려준다.
        if (kGemInfo == null || kGemInfo.GemID == 0)
        {
            mGemIcon.gameObject.SetActiveRecursively(false);
            string str = string.Empty;
            if (kDnItem.m_ItemType == DnItem.ItemType._Weapon)
            {
                str = DnGameAttribute.ItemSubType2String(DnItem.ItemSubType._Ruby);
            }
            else
            {
                if (kDnItem.m_ItemSubType == DnItem.ItemSubType._Helmet)  str = DnGameAttribute.ItemSubType2String(DnItem.ItemSubType._Sapphire);
                else if (kDnItem.m_ItemSubType == DnItem.ItemSubType._Armor)    str = DnGameAttribute.ItemSubType2String(DnItem.ItemSubType._Diamond);
                else if (kDnItem.m_ItemSubType == DnItem.ItemSubType._Necklace) str = DnGameAttribute.ItemSubType2String(DnItem.ItemSubType._Topaz);
                else if (kDnItem.m_ItemSubType == DnItem.ItemSubType._Gloves)   str = DnGameAttribute.ItemSubType2String(DnItem.ItemSubType._Amethyst);
                else if (kDnItem.m_ItemSubType == DnItem.ItemSubType._Ring)     str = DnGameAttribute.ItemSubType2String(DnItem.ItemSubType._Emerald);
            }
            if (string.IsNullOrEmpty(str))
            {
                mGemName.text = Singleton<UIStringMng>.Instance.GetString(9150);
            }
            else 
            {
                mGemName.text = string.Format("{0} {1}", str, Singleton<UIStringMng>.Instance.GetString(9150));       
            }
            mGemName.color = new Color32(0x9E, 0x9E, 0x9E, 0xFF);


            return;
        }

        // The item row and the gem row are both keyed by GemID. A missing item or effect row
        // returns early, leaving the widgets only resized by initSize.
        THitem kItem = Singleton<DnTableMng>.Instance.GetItem<THitem>(kGemInfo.GemID);

        if (kItem == null)
            return;

        THgem tHgem = Singleton<DnTableMng>.Instance.GetItem<THgem>(kGemInfo.GemID);
        THstateeffect effect = Singleton<DnTableMng>.Instance.Value2Item<string>("stateeffect", "_Effect", tHgem._Effect) as THstateeffect;

        if (effect == null)
            return;

        Color32 color32 = DnGameAttribute.GetItemGradeColor((DnItem.ItemGrade)kItem._ItemGrade);

        string strEnchant = string.Empty;
        // The enchant suffix appears only for positive levels, e.g. 3 gives "+3".
        if (kGemInfo.GemEnchant > 0)
        {
            strEnchant = string.Format("+{0}", kGemInfo.GemEnchant);
        }

        int effectValue = 0;
        string icon = string.Empty;
        // Fills effectValue through ref for this gem and enchant level; that value feeds the
        // effect string.
        Task<SocketTask>.Instance.GetGemInfo(kGemInfo.GemID, kGemInfo.GemEnchant, ref icon, ref effectValue);
        string effectString = DnStateEffect.MakeEffectString(tHgem._Effect, (DnStateEffect.ValueType)tHgem._EffectValueType, effectValue, false, false, false);

        // Each grade colour channel becomes two hex digits, e.g. r 255, g 128, b 0 gives
        // "[ff8000]Name[-] +3".
        mItemName = string.Format("[{0}{1}{2}]{3}[-] {4}",
            color32.r.ToString("x2"), color32.g.ToString("x2"), color32.b.ToString("x2"),
            Singleton<UIStringMng>.Instance.GetString(kItem._Name), strEnchant);;
        
        // The effect text is wrapped in literal square brackets inside the F4FE79 colour.
        string effectText = string.Format("[F4FE79][{0}][-]", effectString);

        mEffectName = string.Format( "[F4FE79]{0}[-]", effectString );

        mGemName.text = string.Format("{0}  {1}", mItemName, effectText);
        
        mGemIcon.atlas = DnGUITools.GetUIAtlas(kItem._AtlasName);
        mGemIcon.spriteName = kItem._IconName;
        mGemIcon.MakePixelPerfect();
        // The scale factor is applied after MakePixelPerfect: 0.3 for small rows and 0.4 for big
        // ones.
        if (!bBigSize)
        {
            mGemIcon.transform.localScale = mGemIcon.transform.localScale * 0.3f;
        }    
        else
        {
            mGemIcon.transform.localScale = mGemIcon.transform.localScale * 0.4f;
        }
    }
    /// <summary>
    /// Shows the Socket_Lock sprite and string 9151 in grey; the size is applied last.
    /// </summary>
    public void SetLock(bool bBigSize = false)
    {
        Init();
        mGemIcon.spriteName = "Socket_Lock";
        mGemIcon.MakePixelPerfect();
        mGemName.text = Singleton<UIStringMng>.Instance.GetString(9151);
        mGemName.color = new Color32(0x9E, 0x9E, 0x9E, 0xFF);
        initSize(bBigSize);
    }

    /// <summary>
    /// The big layout moves the icon to x 13 and enlarges the background and the name text. The
    /// small layout only sets the icon to x 11, leaving the other scales untouched.
    /// </summary>
    void initSize(bool bBigSize)
    {
        if (bBigSize)
        {
            mGemIcon.transform.localPosition = new Vector3(13f, 0f, -1f);
            mBG.transform.localScale = new Vector3(25f, 27f, 1f);
            mGemName.transform.localScale = new Vector3(17f, 17f, 1f);
        }
        else
        {
            mGemIcon.transform.localPosition = new Vector3(11f, 0f, -1f);
        }
    }

    public void DrawItemName() {      
    }
    public void DrawEffectName() {
    }
    /// <summary>
    /// The Unity object truth test makes this do nothing until Init has found the label.
    /// </summary>
    public void SetNameVisible( bool bVisible ) {
        if (mGemName)
        {
            mGemName.enabled = bVisible;
        }
    }	
}
