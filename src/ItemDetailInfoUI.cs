/*
 * Fills an NGUI item-detail panel from a DnItem. Awake finds each child widget by name and records
 * where the random-option rows start. SetItem is the entry point: it resets widgets through Init,
 * then fills the header, the stat, attribute and option rows, the class line, the enchant marks,
 * the messages, the price and the sockets in turn. A running y value moves down through the option
 * rows, and some labels are placed to the right of a neighbor by that neighbor's measured width.
 * SetItemSetUI must be called before SetItem or the set-visibility methods, because they use
 * mItemSetUI directly.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 아이템 정보 UI
/// </summary>
public class ItemDetailInfoUI : MonoBehaviour
{
    // 공격력이나 방어력 이름
    UILabel mAttackName;
    // 공격력이나 방어력 숫자
    UILabel mAttackValue;
    // 공격력이나 방어력에 추가 되는 숫자.
    UILabel mAttackValuePlus;
    // 속성 이름
    UILabel mAttributeName;
    // 속성 값
    UILabel mAttributeValueName;
    // 클래스적합도 이것만 고정
    UILabel mClassName;
    // 강화 최대치 아이콘
    UISprite mEnchantMaxIcon;
    // 강화수치
    UILabel mItemEnchant;
    // 아이템 강화 아이콘 숫자
    UILabel mIconEnchant;
    // 아이템 아이콘
    UISprite mItemIcon;
    // 아이템 배경색상
    UISlicedSprite mItemIconBG;
    // 아이템 배경색상2
    UISlicedSprite mItemIconBG2;
    // 아이템 등급
    UILabel mItemGrade;
    // 아이템 이름.
    UILabel mItemName;
    // 아이템 타입
    UILabel mItemTypeName;
    // 아이템 판매 아이콘
    UISprite mItemSellIcon;
    // 아이템 판매 이름
    UILabel mItemSellName;
    // 고정옵션 이름
    UILabel mFixedOptionName;
    // 고정옵션 수치 이름
    UILabel mFixedOptionValueName;
    // 랜덤옵션 이름
    UILabel[] mRandomOptionName = new UILabel[3];
    // 랜덤옵션 수치 이름
    UILabel[] mRandomOptionValueName = new UILabel[3];
    // 장착불가 메세지 배경
    UISlicedSprite mMessageBG;
    // 장착불가 메세지
    UILabel mMessageLabel;
    // 아이템 세트 정보
    ItemSetUI mItemSetUI;
    //코스튬 OR 세트 아이템 마크
    UISprite mCostumeIcon;
    //세트 아이템 마크
    UISprite mSetIcon;
    //강화 배경
    UISprite mEnchantBG;
    //강화 설명이 들어가 있는 배경
    UISlicedSprite mEnchantMatBG;
    //강화 설명
    UILabel mEnchantMatName;
    //설명
    UILabel mGemDesc;
    //룬 데코 표시
    UISprite mRuneDeco;

    /// <summary>
    /// Socket row widgets created by InitSocket for the current item. Only non-null sockets are
    /// added, and DestroySocketInfo destroys and clears them at the start of each SetItem.
    /// </summary>
    List<ItemInfoSocketUI> mSocketList = new List<ItemInfoSocketUI>();
    /// <summary>
    /// Which text the socket rows show. OnChangeSocketInfo flips this flag before drawing, so false
    /// here makes the next toggle draw item names.
    /// </summary>
    bool mSocketInfoDrawName = false;

    // 랜덤옵션개수 만큼 루프 돌려서 초기화(현재 3개)
    Vector3[] optionNamePosArr = new Vector3[3];
    /// <summary>
    /// Both position arrays are filled in Awake before SetItem moves any row, and OnDisable writes
    /// them back. Their lengths have to match mRandomOptionName.
    /// </summary>
    Vector3[] optionValueNamePosArr = new Vector3[3];

    /// <summary>
    /// Finds widgets by child object name, so renaming a child in the prefab breaks that lookup. It
    /// runs before SetItem, so every field below is set before Init or OnDisable dereferences it.
    /// </summary>
    void Awake()
    {
        mAttackName = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "AttackName");
        mAttackValue = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "AttackValue");
        mAttackValuePlus = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "AttackValuePlus");
        mAttributeName = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "AttributeName");
        mAttributeValueName = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "AttributeValueName");
        mClassName = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "ClassName");
        mEnchantMaxIcon = SundriesFunc.GetComponentInChildren< UISprite >(gameObject, "EnchantMaxIcon");
        mItemEnchant = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "ItemEnchant");
        mIconEnchant = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "EnchantLabel");
        mItemIcon = SundriesFunc.GetComponentInChildren< UISprite >(gameObject, "ItemIcon");
        mItemIconBG = SundriesFunc.GetComponentInChildren< UISlicedSprite >(gameObject, "ItemIconBG");
        mItemIconBG2 = SundriesFunc.GetComponentInChildren< UISlicedSprite >(gameObject, "ItemIconBG2");
        mItemGrade = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "ItemGrade");
        mItemName = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "ItemName");
        mItemTypeName = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "ItemTypeName");
        mItemSellIcon = SundriesFunc.GetComponentInChildren< UISprite >(gameObject, "ItemSellIcon");
        mItemSellName = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "ItemSellName");
        mFixedOptionName = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "FixedOptionName");
        mFixedOptionValueName = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "FixedOptionValueName");
        // Children are named with an index suffix, RandomOptionName0 to RandomOptionName2,
        // matching the three-element arrays.
        for (int i = 0; i < mRandomOptionName.Length; ++i)
        {
            mRandomOptionName[i] = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "RandomOptionName" + i);
            mRandomOptionValueName[i] = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "RandomOptionValueName" + i);

            // These are the rows' layout positions from the prefab. SetItem later changes only
            // their y values, and OnDisable uses these copies to undo that.
            optionNamePosArr[i] = mRandomOptionName[i].transform.localPosition;
            optionValueNamePosArr[i] = mRandomOptionValueName[i].transform.localPosition;
        }
        mMessageBG = SundriesFunc.GetComponentInChildren< UISlicedSprite >(gameObject, "MessageBG");
        mMessageLabel = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "MessageName");

        mCostumeIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "CostumeIcon");
        mSetIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "SetIcon");

        mEnchantBG = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "EnchantBG");
        mEnchantMatBG = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "EnchantMatBG");
        mEnchantMatName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "EnchantMatName");

        mGemDesc = SundriesFunc.GetComponentInChildren< UILabel >(gameObject, "GemDesc");

        mRuneDeco = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "RuneDeco");
    }

    /// <summary>
    /// 아이템세트 UI 관련
    /// </summary>
    /// <param name='pItemSetUI'>
    /// P item set U.
    /// </param>
    public void SetItemSetUI(ItemSetUI pItemSetUI)
    {
        mItemSetUI = pItemSetUI;
        // The set panel starts hidden. SetItem shows it for a non-null item and hides it again for
        // null.
        mItemSetUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// 초기화
    /// </summary>
    void Init()
    {
        // Brings every widget back to a default visibility before SetItem decides what to show. It
        // only toggles GameObject activity, not the labels' enabled flags. Those flags are cleared
        // in OnDisable, so a label appears only where SetItem sets enabled to true.
        mAttackName.gameObject.SetActiveRecursively(true);
        mAttackValue.gameObject.SetActiveRecursively(true);
        mAttackValuePlus.gameObject.SetActiveRecursively(true);

        mAttributeName.gameObject.SetActiveRecursively(true);
        mAttributeValueName.gameObject.SetActiveRecursively(true);
        mClassName.gameObject.SetActiveRecursively(true);
        // Optional markers start hidden: enchant max, sell price, random options, messages,
        // costume and set icons, enchant material, description and rune decoration. SetItem turns
        // them on case by case.
        mEnchantMaxIcon.gameObject.SetActiveRecursively(false);
        mItemEnchant.gameObject.SetActiveRecursively(true);
        mIconEnchant.gameObject.SetActiveRecursively(true);
        mItemIcon.gameObject.SetActiveRecursively(true);
        mItemIconBG.gameObject.SetActiveRecursively(true);
        mItemIconBG2.gameObject.SetActiveRecursively(true);
        mItemName.gameObject.SetActiveRecursively(true);
        mItemTypeName.gameObject.SetActiveRecursively(true);
        mItemSellIcon.gameObject.SetActiveRecursively(false);
        mItemSellName.gameObject.SetActiveRecursively(false);

        mFixedOptionName.gameObject.SetActiveRecursively(true);
        mFixedOptionValueName.gameObject.SetActiveRecursively(true);

        for (int i = 0; i < mRandomOptionName.Length; ++i)
        {
            mRandomOptionName[i].gameObject.SetActiveRecursively(false);
            mRandomOptionValueName[i].gameObject.SetActiveRecursively(false);
        }

        mMessageBG.gameObject.SetActiveRecursively(false);
        mMessageLabel.gameObject.SetActiveRecursively(false);

        mCostumeIcon.gameObject.SetActiveRecursively(false);
        mSetIcon.gameObject.SetActiveRecursively(false);

        mEnchantBG.gameObject.SetActiveRecursively(false);
        mEnchantMatBG.gameObject.SetActiveRecursively(false);
        mEnchantMatName.gameObject.SetActiveRecursively(false);

        mGemDesc.gameObject.SetActiveRecursively(false);

        mRuneDeco.gameObject.SetActiveRecursively(false);

        mSocketInfoDrawName = false;

        // Removes the previous item's socket rows, so sockets never build up across SetItem calls.
        DestroySocketInfo();
    }

    /// <summary>
    /// Runs whenever the panel is deactivated, including SetItem(null). It puts back default colors
    /// and disables labels that SetItem may have tinted. It also returns random-option rows to
    /// their Awake positions, so the next item's y layout starts from the prefab values again.
    /// </summary>
    void OnDisable()
    {
        mAttackName.color = new Color32(247, 253, 123, 255);
        mAttackName.enabled = false;
        mAttackValue.color = new Color32(247, 253, 123, 255);
        mAttackValue.enabled = false;
        mAttackValuePlus.color = new Color32(8, 250, 37, 255);
        mAttackValuePlus.enabled = false;
        mAttributeName.color = Color.white;
        mAttributeName.enabled = false;
        mAttributeValueName.color = Color.white;
        mAttributeValueName.enabled = false;

        mFixedOptionName.color = Color.white;
        mFixedOptionName.enabled = false;
        mFixedOptionValueName.color = Color.white;
        mFixedOptionValueName.enabled = false;

        for (int i = 0; i < mRandomOptionName.Length; ++i)
        {
            mRandomOptionName[i].color = new Color32(0, 255, 150, 255);
            mRandomOptionName[i].enabled = false;
            mRandomOptionValueName[i].color = new Color32(0, 255, 150, 255);
            mRandomOptionValueName[i].enabled = false;

            // SetItem overwrites these rows' y values, so without this reset a later item would
            // start its layout from the previous item's positions.
            mRandomOptionName[i].transform.localPosition = optionNamePosArr[i];
            mRandomOptionValueName[i].transform.localPosition = optionValueNamePosArr[i];
        }
    }

    /// <summary>
    /// 아이템 정보 셋팅.
    /// </summary>
    /// <param name="kItem"></param>
    public void SetItem(DnItem kItem, int nAddValue, bool isSelectItem = false)
    {
        // A null item hides both this panel and the set panel, and nothing else is changed.
        if (null == kItem)
        {
            gameObject.SetActive(false);
            mItemSetUI.gameObject.SetActive(false);
            return;
        }
        this.gameObject.SetActive(true);
        mItemSetUI.gameObject.SetActive(true);

        // Init must run after activation and before any section below, because each section only
        // turns on what it needs on top of Init's defaults.
        Init();

        // Icon scale is reset to 64 on every call because the rune and rune recipe branches shrink
        // it to 50.
        mItemIcon.transform.localScale = new Vector3(64, 64, 1);
        mItemIcon.atlas = DnGUITools.GetUIAtlas(kItem.m_szAtlasName);
        mItemIcon.spriteName = kItem.m_IconName;
        mItemIconBG.spriteName = DnGameAttribute.GetItemGradeColorSprite(kItem.m_ItemGrade);
        mItemIconBG2.spriteName = DnGameAttribute.GetItemGradeBGColorSprite(kItem.m_ItemGrade);
        mItemName.text = kItem.m_szItemName;
        mItemName.color = DnGameAttribute.GetItemGradeColor(kItem.m_ItemGrade);
        mItemGrade.text = DnGameAttribute.ItemGrade2String(kItem.m_ItemGrade);
        mItemGrade.color = DnGameAttribute.GetItemGradeColor(kItem.m_ItemGrade);

        // Looked up once here because both the stat block and the attribute block below read it.
        // It stays null for every other item type.
        THrune ItemRune = null;
        if (kItem.m_ItemType == DnItem.ItemType._Rune || kItem.m_ItemType == DnItem.ItemType._RuneRecipe)
        {
            ItemRune = Singleton<DnTableMng>.Instance.GetItem<THrune>(kItem.m_nClassID);
        }

        // Only one stat row is shown, chosen in this order: attack if nonzero, else defence if
        // nonzero, else type-specific text for gems and runes. For any other item the row is
        // hidden.
        if (0 != kItem.attackValue)
        {
            mAttackName.text = Singleton<UIStringMng>.Instance.GetString(3221); // 공격력
            mAttackName.enabled = true;
            mAttackValue.text = kItem.attackValue.ToString();
            mAttackValue.enabled = true;
        }
        else if (0 != kItem.defenceValue)
        {
            mAttackName.text = Singleton<UIStringMng>.Instance.GetString(4717); // 방어력
            mAttackName.enabled = true;
            mAttackValue.text = kItem.defenceValue.ToString();
            mAttackValue.enabled = true;
        }
        else if (kItem.m_ItemType == DnItem.ItemType._Gem) // 젬 같은 경우 강화 레벨 에 따라 변경하는 수치 값을 보여줌. 
        {
            // GetGemInfo fills the effect name and the value for the gem's current enchant count
            // through these ref arguments. The text formatting uses the value type from the gem
            // table.
            string szEffect = string.Empty;
            int value = 0;

            Task<SocketTask>.Instance.GetGemInfo(kItem.m_nClassID, kItem.EnchantCount, ref szEffect, ref value);
            THgem ItemGem = Singleton<DnTableMng>.Instance.GetItem<THgem>(kItem.m_nClassID);

            mAttackName.text = szEffect;
            mAttackName.enabled = true;
            mAttackValue.text = DnStateEffect.MakeEffectString(ItemGem._Effect, (DnStateEffect.ValueType)ItemGem._EffectValueType, value);
            mAttackValue.enabled = true;
        }
        else if (kItem.m_ItemType == DnItem.ItemType._Rune)
        {
            // A rune with no table row keeps the attack labels in whatever enabled state OnDisable
            // left, and gets no rune rows or decoration.
            if (null != ItemRune)
            {
                if (ItemRune._Condition_SkillID == 0)
                {
                    mAttackName.enabled = false;
                    mAttackValue.enabled = false;
                }
                else
                {
                    // Builds "<label>  <skill name> Lv.<n>" from the rune's condition skill and
                    // level, and shows it in red at scale 20. The value label is hidden because
                    // the whole condition fits on one line.
                    THskill skill = Singleton<DnTableMng>.Instance.GetItem<THskill>(ItemRune._Condition_SkillID);

                    mAttackName.text = string.Format("{0}  {1} Lv.{2}",
                                                     Singleton<UIStringMng>.Instance.GetString(10106),
                                                     Singleton<UIStringMng>.Instance.GetString(skill._Name),
                                                     ItemRune._Condition_SkillLevel
                                                     );

                    mAttackName.transform.localScale = new Vector3(20, 20, 1);
                    mAttackName.color = Color.red;
                    mAttackName.enabled = true;

                    mAttackValue.enabled = false;
                }


                //기본옵션 보여주는 탭
                THstateresult ItemStateResult = Singleton<DnTableMng>.Instance.Value2Item<int>("stateresult", "_StateResultID", ItemRune._StateResultID) as THstateresult;

                // The state result is found by its id, then its effect by the effect name. Random
                // option row 0 is filled only when both lookups succeed.
                if (null != ItemStateResult)
                {
                    THstateeffect ItemStateEffect = Singleton<DnTableMng>.Instance.Value2Item<string>("stateeffect", "_Effect", ItemStateResult._Effect) as THstateeffect;

                    if (null != ItemStateEffect)
                    {
                        mRandomOptionName[0].gameObject.SetActiveRecursively(true);

                        mRandomOptionName[0].text = string.Format("{0}  ",
                            Singleton<UIStringMng>.Instance.GetString(10108));

                        // Abs values are shown as " +N". Per values are shifted by 10000 and
                        // divided by 100. For example, _EffectValue1 = 500 gives (500 + 10000) /
                        // 100 = 105, shown as " 105%". A value of -2000 shows " 80%".
                        DnStateEffect.ValueType valueType = (DnStateEffect.ValueType)ItemStateResult._EffectValueType;
                        if (valueType == DnStateEffect.ValueType.Abs)
                        {
                            mRandomOptionName[0].text += Singleton<UIStringMng>.Instance.GetStringFormat(ItemStateEffect._Description,
                                new object[]{
                                string.Format(" +{0}", ItemStateResult._EffectValue1)
                            });
                        }
                        else if (valueType == DnStateEffect.ValueType.Per)
                        {
                            mRandomOptionName[0].text += Singleton<UIStringMng>.Instance.GetStringFormat(ItemStateEffect._Description,
                                new object[]{
                                string.Format(" {0}%", (ItemStateResult._EffectValue1+10000f)/100)
                            });
                        }
                        mRandomOptionName[0].enabled = true;
                    }
                }


                // Random option row 1 is used for a fixed red line on every rune that has a table
                // row, whether or not row 0 was filled.
                mRandomOptionName[1].text = Singleton<UIStringMng>.Instance.GetString(10109);
                mRandomOptionName[1].gameObject.SetActiveRecursively(true);
                mRandomOptionName[1].color = Color.red;
                mRandomOptionName[1].enabled = true;

                // Runes and rune recipes show a smaller icon with a decoration sprite over it. The
                // sprite name comes from the rune type, or from a single recipe sprite for
                // recipes.
                mItemIcon.transform.localScale = new Vector3(50, 50, 1);
                mRuneDeco.gameObject.SetActiveRecursively(true);

                mRuneDeco.spriteName = DnGameAttribute.GetRuneTypeDecoSpriteName((DnItem.RunType)ItemRune._RuneType);
            }
        }
        else if (kItem.m_ItemType == DnItem.ItemType._RuneRecipe)
        {
            mItemIcon.transform.localScale = new Vector3(50, 50, 1);
            mRuneDeco.gameObject.SetActiveRecursively(true);

            mRuneDeco.spriteName = DnGameAttribute.GetRuneRecipeDecoSpriteName();
        }
        else
        {
            // No stat applies, so the whole stat row is hidden rather than just disabled.
            mAttackName.gameObject.SetActiveRecursively(false);
            mAttackValue.gameObject.SetActiveRecursively(false);
        }

        // 여분 공격력 공격력이나 방어력에 추가 되는 숫자.
        if (0 != nAddValue)
        {
            // The number goes in parentheses with no plus sign: 5 shows "(5)" and -3 shows "(-3)".
            // Negative values are red and positive values green.
            mAttackValuePlus.text = string.Format("({0})", nAddValue.ToString());
            if (nAddValue < 0)
            {
                mAttackValuePlus.color = new Color32(224, 19, 16, 255);
            }
            else
            {
                mAttackValuePlus.color = new Color32(10, 248, 40, 255);
            }
            // 공격력이나 방어력에 추가 되는 숫자.  커믈넘버 UI 아니라 수동 정렬
            Vector3 attackValuePlusPos = mAttackValue.transform.localPosition;
            // Places the bonus 7 units right of the stat value's end. The value's width is
            // relativeSize.x times its x scale. For example, x = 100, relativeSize.x = 3 and scale
            // 20 gives 100 + 60 + 7 = 167.
            attackValuePlusPos.x = attackValuePlusPos.x + (mAttackValue.relativeSize.x * mAttackValue.transform.localScale.x) + 7;
            mAttackValuePlus.transform.localPosition = attackValuePlusPos;
            mAttackValuePlus.enabled = true;
        }
        else
        {
            mAttackValuePlus.gameObject.SetActiveRecursively(false);
        }

        // 속성
        // 기본 UI 정보 - 위치 Y를 기동으로 고집된 위치(sprite)가 잡혀 있음
        Vector3 attributeNamePos = mAttributeName.transform.localPosition;
        // attributeNamePos is the running y cursor for the rows below. Only this elemental branch
        // moves it down by 17. The gem and rune branches reuse the label's own y, so the next row
        // starts at that height.
        if (0 != kItem._WPElementalAtk) //기존 누적 방식이 아니라 들어 있으면 하나만 등장하는 WP 데이터값 사용.
        {
            mAttributeName.text = DnGameAttribute.GetElementDamageText(kItem.m_WPElemental);
            mAttributeName.color = DnGameAttribute.GetElementColorByItemInfoUI(kItem.m_WPElemental);

            mAttributeValueName.text = kItem._WPElementalAtk.ToString();
            mAttributeValueName.color = DnGameAttribute.GetElementColorByItemInfoUI(kItem.m_WPElemental);

            attributeNamePos.y -= 17;
            mAttributeName.enabled = true;
            mAttributeValueName.enabled = true;
        }
        else if (DnItem.ItemType._Gem == kItem.m_ItemType) // 젬 정보
        {
            // For gems the value names where the gem fits: the item type when _SocketItemType is
            // nonzero, otherwise the item subtype.
            THgem ItemGem = Singleton<DnTableMng>.Instance.GetItem<THgem>(kItem.m_nClassID);

            mAttributeName.text = Singleton<UIStringMng>.Instance.GetString(9229);
            if (0 != ItemGem._SocketItemType)
            {
                mAttributeValueName.text = DnGameAttribute.ItemType2String((DnItem.ItemType)(byte)ItemGem._SocketItemType); // 착용 부위, 
            }
            else
            {
                mAttributeValueName.text = DnGameAttribute.ItemSubType2String((DnItem.ItemSubType)ItemGem._SocketItemSubType); // 착용 부위 서브
            }

            mAttributeName.enabled = true;
            mAttributeValueName.enabled = true;
        }
        else if (DnItem.ItemType._Rune == kItem.m_ItemType)
        {
            if (null != ItemRune)
            {
                // A rune whose skill is not found leaves the attribute labels in their default
                // state.
                THskill skill = Singleton<DnTableMng>.Instance.GetItem<THskill>(ItemRune._SkillID);

                if (null != skill)
                {
                    mAttributeName.text = string.Format("{0}  {1}",
                                                        Singleton<UIStringMng>.Instance.GetString(10107),
                                                        Singleton<UIStringMng>.Instance.GetString(skill._Name)
                                                        );

                    // Rune skill text uses scale 20 and a yellow tint, and the value label is
                    // turned off because the text is a single line.
                    mAttributeName.transform.localScale = new Vector3(20, 20, 1);
                    mAttributeName.color = new Color32(243, 254, 122, 255);

                    mAttributeName.enabled = true;
                    mAttributeValueName.enabled = false;
                }
            }
        }
        else
        {
            // Deactivating the GameObject here, and not just the label, is what keeps the extra
            // 12-unit gap below from being added.
            mAttributeName.gameObject.SetActiveRecursively(false);
            mAttributeValueName.gameObject.SetActiveRecursively(false);
        }

        // 예약된 옵션
        if (0 <= kItem.m_nFixedOptionIndex && kItem.optionNameDesc.Count > kItem.m_nFixedOptionIndex)
        {
            // The fixed option is shown only if its index is within optionNameDesc, so -1 or an
            // index past the end hides it. The "{0}" placeholder is removed because the value goes
            // in the separate value label.
            string sample = kItem.optionNameDesc[kItem.m_nFixedOptionIndex].Replace("{0}", string.Empty);
            mFixedOptionName.text = sample;
            mFixedOptionValueName.text = kItem.optionValueDesc[kItem.m_nFixedOptionIndex];

            Vector3 fixedPos = mFixedOptionName.transform.localPosition;
            // Both fixed option labels move to the cursor's y, and then the cursor moves down one
            // 17-unit row.
            fixedPos.y = attributeNamePos.y;
            mFixedOptionName.transform.localPosition = fixedPos;

            fixedPos = mFixedOptionValueName.transform.localPosition;
            fixedPos.y = attributeNamePos.y;
            mFixedOptionValueName.transform.localPosition = fixedPos;

            attributeNamePos.y -= 17;
            mFixedOptionName.enabled = true;
            mFixedOptionValueName.enabled = true;
        }
        else
        {
            mFixedOptionName.gameObject.SetActiveRecursively(false);
            mFixedOptionValueName.gameObject.SetActiveRecursively(false);
        }

        // Adds a 12-unit gap before the random options only if the attribute or fixed option row
        // is still active. For example, a cursor at -100 with an elemental attribute becomes -117,
        // the fixed option sits at -117, then -134, and the gap brings it to -146.
        if (mAttributeName.gameObject.active || mFixedOptionName.gameObject.active)
        {
            attributeNamePos.y -= 12;
        }

        // 무작위 옵션들.
        int Row = 0;
        // Row counts only shown entries, so skipping the fixed index leaves no gap in the rows.
        // Each row goes at the cursor y, and the cursor then moves down 17: with the example
        // above, rows sit at -146, -163 and -180.
        for (int i = 0; i < kItem.optionNameDesc.Count; ++i)
        {
            if (i == kItem.m_nFixedOptionIndex)
                continue;

            string sample = kItem.optionNameDesc[i];
            mRandomOptionName[Row].text = sample;
            mRandomOptionValueName[Row].text = kItem.optionValueDesc[i];

            mRandomOptionName[Row].gameObject.SetActiveRecursively(true);
            mRandomOptionValueName[Row].gameObject.SetActiveRecursively(true);
            mRandomOptionName[Row].enabled = true;
            mRandomOptionValueName[Row].enabled = true;

            Vector3 randomPos = mRandomOptionName[Row].transform.localPosition;
            randomPos.y = attributeNamePos.y;
            mRandomOptionName[Row].transform.localPosition = randomPos;

            randomPos = mRandomOptionValueName[Row].transform.localPosition;
            randomPos.y = attributeNamePos.y;
            mRandomOptionValueName[Row].transform.localPosition = randomPos;

            attributeNamePos.y -= 17;
            ++Row;
        }

        // 클래스 적합도
        List<DnActorState.ActorType> typeList = DnItem.GetPermitClass(kItem.m_nClassID);
        // An empty permit list hides the class row. Four or more classes show one string in white.
        if (0 < typeList.Count)
        {
            // 모든클래스 이면 색상 변경
            if (typeList.Count >= 4)
            {
                mClassName.text = Singleton<UIStringMng>.Instance.GetString(11150);
                mClassName.color = Color.white;
            }
            else
            {
                bool IsCheck = false;
                mClassName.text = string.Empty;
                // Joins class names with ", ", for example "A, B" for two classes. The row is
                // white if the local actor's class is in the list, otherwise it uses the
                // level-limit color.
                for (int i = 0; i < typeList.Count; ++i)
                {
                    if (i > 0)
                    {
                        mClassName.text += ", ";
                    }

                    mClassName.text += DnGameAttribute.ActorType2String(typeList[i]);

                    if (DnActor.s_LocalActor.State.actorType == typeList[i])
                    {
                        IsCheck = true;
                    }
                }

                mClassName.color = IsCheck ? Color.white : DnGameAttribute.fontColor_LevelLimit;
            }
        }
        else
        {
            mClassName.gameObject.SetActiveRecursively(false);
        }

        // 코스튬
        if (DnItem.ItemType._Costume == kItem.m_ItemType)
        {
            // The costume mark is set here and may be swapped for another sprite below when the
            // costume belongs to a set.
            mCostumeIcon.gameObject.SetActiveRecursively(true);
            mCostumeIcon.spriteName = "Item_ListIcon_06";
        }
        // 강화
        if (0 != kItem.EnchantCount)
        {
            mEnchantBG.gameObject.SetActiveRecursively(true);
            // The enchant count appears both next to the name and on the icon. For example,
            // EnchantCount 7 shows "+7".
            mItemEnchant.text = string.Format("+{0}", kItem.EnchantCount);
            mIconEnchant.text = string.Format("+{0}", kItem.EnchantCount);
            // 강화수치 위치 넜어야 할 필요성 ItemName UILable의 위치 정보를 얻어 와 계산.
            Vector3 tmpPos = mItemName.transform.localPosition;
            // Puts the enchant label 5 units after the item name's measured end, using the same
            // width rule as the bonus label.
            tmpPos.x = tmpPos.x + (mItemName.relativeSize.x * mItemName.transform.localScale.x) + 5;
            mItemEnchant.transform.localPosition = tmpPos;

            // 강화 최대치
            if (true == kItem.IsEnchantMax())
            {
                // The max-enchant icon is chained 5 units after the enchant label. Its z is -2,
                // which places it in front along the z axis.
                mEnchantMaxIcon.gameObject.SetActiveRecursively(true);

                Vector3 pos = mItemEnchant.transform.localPosition;
                pos.x = pos.x + (mItemEnchant.relativeSize.x * mItemEnchant.transform.localScale.x) + 5;
                mEnchantMaxIcon.transform.localPosition = new Vector3(pos.x, pos.y, -2.0f);
            }
        }
        else
        {
            mItemEnchant.gameObject.SetActiveRecursively(false);
            mIconEnchant.gameObject.SetActiveRecursively(false);
            mEnchantBG.gameObject.SetActiveRecursively(false);
        }

        // 아이템셋 (코스튬 셋은 별도)
        if ((0 != kItem.m_SetId) && (kItem.m_ItemType != DnItem.ItemType._Costume))
        {
            // The set mark is shown for non-costume items that have a set id. Costume sets are
            // handled next.
            mSetIcon.gameObject.SetActiveRecursively(true);
        }
        // 코스튬셋
        if (true == kItem.CheckCostumeSet())
        {
            // This must come after the set check so a costume set hides the set mark and switches
            // the costume icon sprite instead.
            mSetIcon.gameObject.SetActiveRecursively(false);
            mCostumeIcon.spriteName = "Item_ListIcon_07";
        }

        // 강화 재료 표시.
        if (false == kItem.enchantMaterialYN)
        {
            // Only the background and label are turned on here. The label's text is not set by
            // this panel.
            mEnchantMatBG.gameObject.SetActiveRecursively(true);
            mEnchantMatName.gameObject.SetActiveRecursively(true);
        }

        // Two mutually exclusive messages: enchantType of 0 or less shows the first one, and
        // otherwise a craftRecipeID of 0 shows the second.
        if (0 >= kItem.enchantType)
        {
            mMessageBG.gameObject.SetActiveRecursively(true);
            mMessageLabel.gameObject.SetActiveRecursively(true);
            mMessageLabel.text = Singleton<UIStringMng>.Instance.GetString(7165);
        }
        else if (0 == kItem.craftRecipeID)
        {
            mMessageBG.gameObject.SetActiveRecursively(true);
            mMessageLabel.gameObject.SetActiveRecursively(true);
            mMessageLabel.text = Singleton<UIStringMng>.Instance.GetString(7166);
        }

        // Weapons are labeled by item type, and every other item by its subtype.
        if (kItem.m_ItemType == DnItem.ItemType._Weapon)
        {
            mItemTypeName.text = (DnGameAttribute.ItemType2String(kItem.m_ItemType));
        }
        else
        {
            mItemTypeName.text = (DnGameAttribute.ItemSubType2String(kItem.m_ItemSubType));
        }

        // 상점 판매가 존재하면
        if (kItem.sellYN)
        {
            // 상점 판매 아이콘 켜줍니다
            mItemSellIcon.gameObject.SetActiveRecursively(true);
            // The price is shown only when sellYN is set. Init hides both widgets for items
            // without it.
            mItemSellName.gameObject.SetActiveRecursively(true);
            mItemSellName.text = kItem.sellPrice.ToString();
        }

        // 보석데이터가 있으면 드로잉 다시 하기
        if (0 != kItem.m_nSeed)
        {
            // A nonzero seed rebuilds the socket rows. Otherwise the description is shown in the
            // space the rows would use.
            InitSocket(kItem);
        }
        else
        {
            mGemDesc.gameObject.SetActiveRecursively(true);
            mGemDesc.text = kItem.m_szItemDesc;
        }
        //룬 탭은 소켓정보보다 우선표시하게.
        if (kItem.m_ItemType == DnItem.ItemType._Gem ||
            kItem.m_ItemType == DnItem.ItemType._SpecialGem ||
            kItem.m_ItemType == DnItem.ItemType._Rune ||
            kItem.m_ItemType == DnItem.ItemType._RuneRecipe ||
            kItem.m_ItemType == DnItem.ItemType._RuneMaterial ||
            kItem.m_ItemType == DnItem.ItemType._RandomBox)
        {
            // For these types the description is always shown and the socket text is not toggled.
            mGemDesc.gameObject.SetActiveRecursively(true);
            mGemDesc.text = kItem.m_szItemDesc;
        }
        else
        {
            // Setting false and then toggling makes the socket rows draw item names after every
            // SetItem.
            mSocketInfoDrawName = false;
            OnChangeSocketInfo();
        }

        mItemSetUI.Init(kItem);
    }

    /// <summary>
    /// 소켓정보 변경
    /// </summary>
    void OnChangeSocketInfo()
    {
        // Flips between item names and effect names and redraws each socket row. Null entries are
        // skipped.
        mSocketInfoDrawName = !mSocketInfoDrawName;

        foreach (var Socket in mSocketList)
        {
            if (null == Socket)
            {
                continue;
            }

            if (mSocketInfoDrawName)
            {
                Socket.DrawItemName();
            }
            else
            {
                Socket.DrawEffectName();
            }
        }
    }

    /// <summary>
    /// 소켓정보 지우기
    /// </summary>
    void DestroySocketInfo()
    {
        foreach (var Socket in mSocketList)
        {
            // DestroyImmediate removes the rows at once, so rows created later in the same SetItem
            // call are not mixed with old ones.
            GameObject.DestroyImmediate(Socket.gameObject);
        }
        mSocketList.Clear();
    }

    /// <summary>
    /// 소켓정보 드로잉
    /// </summary>
    /// <param name='kItem'>
    /// P item.
    /// </param>
    void InitSocket(DnItem kItem)
    {
        // One index runs through three loops in order: filled sockets, then empty slots up to
        // SocketCount, then locked slots up to MaxSocketCount. For example, 1 gem, SocketCount 2
        // and MaxSocketCount 4 give row 0 filled, row 1 empty and rows 2 and 3 locked.
        DestroySocketInfo();

        int i = 0;
        for (; i < kItem.mSocketGemList.Count; ++i)
        {
            // 소켓 UI를 만듭니다.
            ItemInfoSocketUI Socket = MakeSocketUI(i);

            if (null == Socket)
            {
                continue;
            }

            Socket.SetSocketInfo(kItem.mSocketGemList[i], kItem, false); // 기존 보석을 표시한다.

            mSocketList.Add(Socket);
        }

        // 소켓 하나도 못얻은것 표시
        for (; i < kItem.SocketCount; ++i)
        {
            // 소켓 UI를 만듭니다.
            ItemInfoSocketUI Socket = MakeSocketUI(i);

            // The index still advances when a row cannot be made, so the later rows keep their
            // positions and the missing one leaves a gap.
            if (null == Socket)
            {
                continue;
            }

            Socket.SetSocketInfo(null, kItem, false); // 비어 있는 소켓 이미지 표시

            mSocketList.Add(Socket);
        }

        // 잠긴 소켓
        for (; i < kItem.MaxSocketCount; ++i)
        {
            // 소켓 UI를 만듭니다.
            ItemInfoSocketUI Socket = MakeSocketUI(i);

            if (null == Socket)
            {
                continue;
            }

            // Locked rows get only SetLock and no gem or item data.
            Socket.SetLock(false);

            mSocketList.Add(Socket);
        }
    }

    /// <summary>
    /// 소켓정보UI를 생성
    /// </summary>
    /// <param name='nCount'>
    /// N count.
    /// </param>
    ItemInfoSocketUI MakeSocketUI(int nCount)
    {
        // Creates one socket row from the shared prefab, and returns null if the object or its
        // ItemInfoSocketUI component is missing.
        GameObject Obj = (GameObject)SundriesFunc.Instantiate(Singleton<DnGameAttribute>.Instance.mSocketUIPref);

        if (null == Obj)
        {
            return null;
        }

        ItemInfoSocketUI Socket = SundriesFunc.GetComponent<ItemInfoSocketUI>(Obj);

        if (null == Socket)
        {
            return null;
        }

        // Parenting comes first so that scale and position are local to this panel.
        Obj.transform.parent = this.transform;
        Obj.transform.localScale = Vector3.one;
        // Rows stack downward 27 units apart from y = -153. For example, nCount 2 gives y = -207,
        // and z is -5 for each row.
        Obj.transform.localPosition = new Vector3(-422, -153 - (27 * nCount), -5);

        return Socket;
    }

    public void SetItemSetVisible(bool bVisible)
    {
        // Shows or hides the set panel on its own, leaving this panel's visibility unchanged.
        mItemSetUI.gameObject.SetActive(bVisible);
    }

    public bool IsItemSetVisible()
    {
        // activeInHierarchy is false while this panel is inactive, even if the set panel's own
        // active flag is true.
        return mItemSetUI.gameObject.activeInHierarchy;
    }
}
