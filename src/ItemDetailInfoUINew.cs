/*
 * Fills an item detail panel from one DnItem. Awake finds every child widget by name once, so Set
 * must not run before Awake. Set stores the item, and Disp then redraws the embedded ItemUI and
 * the shared fields in ItemCommonInfo. For runes and rune recipes, DispRuneRecipeOrRune also reads
 * rune, skill and state tables to fill the three option lines and the description; other item
 * kinds hide those widgets. Widgets are switched on and off on each call rather than reset, so
 * some can keep the state the previous item left them in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ItemDetailInfoUINew : MonoBehaviour
{
    private ItemUI itemUI;
    private UILabel itemNameLabel;
    private UILabel itemGradeLabel;
    private UILabel itemClassLabel;
    private UILabel itemTypeLabel;
    private UILabel itemEnchantLabel;
    private UILabel itemCostLabel;
    private UILabel enchantMatLabel;
    private UILabel upgradeImpossibleLabel;
    private UISprite itemEnchantMaxSprite;
    private UISprite itemCostSprite;
    private UISprite enchantMatBGSprite;
    private UISprite upgradeImpossibleBGSprite;
    /// <summary>
    /// Three option lines found as Label1 to Label3 under the Options child; index 0 is the
    /// condition skill, 1 the granted skill and 2 the state effect.
    /// </summary>
    private UILabel[] optionLabels = new UILabel[3];
    private UILabel description;
    /// <summary>
    /// The item last passed to Set; Disp does nothing while it is null.
    /// </summary>
    private DnItem item;

    /// <summary>
    /// Resolves each widget by child object name; Disp and its helpers use these fields without
    /// null checks.
    /// </summary>
    private void Awake()
    {
        itemUI = SundriesFunc.GetComponentInChildren<ItemUI>(this.gameObject, "ItemUI", false);

        itemNameLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ItemLabel", false);
        itemGradeLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ItemGradeLabel", false);
        itemClassLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ItemClassLabel", false);
        itemTypeLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ItemTypeLabel", false);
        itemEnchantLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ItemEnchant", false);

        itemCostLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "ItemSellLabel", false);
        
        enchantMatLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "EnchantMatName", false);

		upgradeImpossibleLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "MessageName", false);
        
        itemEnchantMaxSprite = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "EnchantMaxIcon", false);
        itemCostSprite = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "ItemSellIcon", false);
        enchantMatBGSprite = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "EnchantMatBG", false);

		upgradeImpossibleBGSprite = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "MessageBG", false);

        // The option labels are searched only under the Options child rather than the whole panel.
        GameObject parent = SundriesFunc.FindChildObject(this.gameObject, "Options");

        for (int i = 0; i < optionLabels.Length; i++)
        {
            // i + 1 turns indices 0, 1 and 2 into the names Label1, Label2 and Label3.
            optionLabels[i] = SundriesFunc.GetComponentInChildren<UILabel>(parent, string.Format("Label{0}", i + 1), false);
        }

        description = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "Description", false);
    }

    private void Init(DnItem item)
    {
        this.item = item;
    }

    /// <summary>
    /// Public entry point: stores the item, then redraws. A null item leaves the panel as it was,
    /// because Disp returns at once.
    /// </summary>
    public void Set(DnItem item)
    {
        Init(item);

        Disp();
    }

    private void Disp()
    {
        if (item == null)
        {
            return;
        }

        itemUI.SetItem(item, false);

        ItemCommonInfo();

        // Only runes and rune recipes fill the option labels and the description; for other items
        // those widgets are hidden.
        if (item.m_ItemType == DnItem.ItemType._RuneRecipe || item.m_ItemType == DnItem.ItemType._Rune)
        {
            DispRuneRecipeOrRune();
        }
        else
        {
            for (int i = 0; i < optionLabels.Length; i++)
            {
                optionLabels[i].enabled = false;
            }
            // The description's whole GameObject is deactivated here, while the option labels only
            // have their component disabled.
            description.gameObject.SetActiveRecursively(false);
        }
    }

    private void ItemCommonInfo()
    {
        // Item 이름
        itemNameLabel.text = item.m_szItemName;	   // 이름
        itemNameLabel.color = DnGameAttribute.GetItemGradeColor(item.m_ItemGrade);

        // 캐릭터 클래스 제한 정보
        List<DnActorState.ActorType> actorTypes = DnItem.GetPermitClass(item.m_nClassID);
        // The class label shows only when exactly one class may use the item; zero or several
        // permitted classes hide it.
        if (actorTypes.Count == 1)
        {
            itemClassLabel.gameObject.SetActiveRecursively(true);
            itemClassLabel.text = DnGameAttribute.ActorType2String(actorTypes[0]);
            // White marks an item the local player's class can use; any other single class gets
            // the level-limit font colour.
            if (DnActor.s_LocalActor.State.actorType == actorTypes[0])
            {
                itemClassLabel.color = Color.white;
            }
            else
            {
                itemClassLabel.color = DnGameAttribute.fontColor_LevelLimit;
            }
        }
        else
        {
            // The single-class branch turns the class label back on for later single-class items.
            itemClassLabel.gameObject.SetActiveRecursively(false);
        }

        // Item 등급
        itemGradeLabel.text = DnGameAttribute.ItemGrade2String(item.m_ItemGrade);
        itemGradeLabel.color = DnGameAttribute.GetItemGradeColor(item.m_ItemGrade);

        // ItemType
        if (item.m_ItemType == DnItem.ItemType._Weapon)
        {
            itemTypeLabel.text = DnGameAttribute.ItemType2String(item.m_ItemType);
        }
        else
        {
            itemTypeLabel.text = DnGameAttribute.ItemSubType2String(item.m_ItemSubType);
        }

        Vector3 pos;
        // An enchant count of 0 or 1 hides the label; a count of 3 shows "+3".
        if (item.EnchantCount > 1)
        {
            itemEnchantLabel.enabled = true;
            itemEnchantLabel.text = string.Format("+{0}", item.EnchantCount);
            pos = itemNameLabel.transform.localPosition;
            itemEnchantLabel.transform.localPosition = pos;
            // The label is placed after the name by one name-label x scale per character, e.g.
            // scale 20 and the 5-character name "Sword" give x + 100.
            pos.x += itemNameLabel.transform.localScale.x * itemNameLabel.text.Length;
            itemEnchantLabel.transform.localPosition = pos;
        }
        else
        {
            itemEnchantLabel.enabled = false;
        }

        if (item.IsEnchantMax())
        {
            itemEnchantMaxSprite.enabled = true;
            pos = itemNameLabel.transform.localPosition;
            itemEnchantMaxSprite.transform.localPosition = pos;
            // The max icon sits two character widths past the enchant label's start: with the same
            // numbers, x + 140.
            pos.x += itemNameLabel.transform.localScale.x * (itemNameLabel.text.Length + 2);
            itemEnchantMaxSprite.transform.localPosition = pos;
        }
        else
        {
            itemEnchantMaxSprite.enabled = false;
        }

        if (item.sellYN)
        {
            itemCostLabel.enabled = true;
            itemCostLabel.text = item.sellPrice.ToString();
        }
        else
        {
            itemCostLabel.enabled = false;
            itemCostSprite.enabled = false;
        }

        // A craft recipe ID of 0 shows the upgrade-impossible message together with its
        // background.
        upgradeImpossibleLabel.enabled = item.craftRecipeID == 0;
        upgradeImpossibleBGSprite.enabled = item.craftRecipeID == 0;

        // The enchant-material notice and its background show only when the item is not an enchant
        // material.
        enchantMatLabel.enabled = !item.enchantMaterialYN;
        enchantMatBGSprite.enabled = !item.enchantMaterialYN;
    }

    /// <summary>
    /// Looks up the rune row by the item's class ID. A missing row logs an error and returns,
    /// leaving the option labels and the description as they were.
    /// </summary>
    private void DispRuneRecipeOrRune()
    {
        THrune tHRune = Singleton<DnTableMng>.Instance.GetItem<THrune>(item.m_nClassID);

        if (tHRune == null)
        {
            Debug.LogError("THrune is null !! id =" + item.m_nClassID);
            return;
        }

        // Option 값
        if (tHRune._Condition_SkillID == 0)
        {
            optionLabels[0].enabled = false;
        }
        else
        {
            THskill tHSkill = Singleton<DnTableMng>.Instance.GetItem<THskill>(tHRune._Condition_SkillID);
            optionLabels[0].text = string.Format("{0}  {1} Lv.{2}", Singleton<UIStringMng>.Instance.GetString(10106), Singleton<UIStringMng>.Instance.GetString(tHSkill._Name), tHRune._Condition_SkillLevel);
            optionLabels[0].color = Color.red;
            optionLabels[0].enabled = true;
        }

        // The state result row is found by matching its _StateResultID column to the rune's value.
        THstateresult stateResult = Singleton<DnTableMng>.Instance.Value2Item<int>("stateresult", "_StateResultID", tHRune._StateResultID) as THstateresult;

        THskill skillTable = Singleton<DnTableMng>.Instance.GetItem<THskill>(tHRune._SkillID);

        if (skillTable != null)
        {
            optionLabels[1].text = string.Format("{0}  {1}", Singleton<UIStringMng>.Instance.GetString(10107), Singleton<UIStringMng>.Instance.GetString(skillTable._Name));
            optionLabels[1].color = new Color32(0xF3, 0xFE, 0x7A, 0xFF);
            optionLabels[1].enabled = true;
        }
        
        if (stateResult != null)
        {
            THstateeffect stateEffect = Singleton<DnTableMng>.Instance.Value2Item<string>("stateeffect", "_Effect", stateResult._Effect) as THstateeffect;
            if (stateEffect != null)
            {
                optionLabels[2].gameObject.SetActiveRecursively(true);
                optionLabels[2].text = string.Format("{0}  ", Singleton<UIStringMng>.Instance.GetString(10108));

                DnStateEffect.ValueType type = (DnStateEffect.ValueType)stateResult._EffectValueType;

                // Abs appends " +value". Per divides by 100, so 1500 gives " 15%". Any other value
                // type leaves only the string 10108 prefix.
                if (type == DnStateEffect.ValueType.Abs)
                {
                    optionLabels[2].text += Singleton<UIStringMng>.Instance.GetStringFormat(stateEffect._Description, string.Format(" +{0}", stateResult._EffectValue1));
                }
                else if (type == DnStateEffect.ValueType.Per)
                {
                    optionLabels[2].text += Singleton<UIStringMng>.Instance.GetStringFormat(stateEffect._Description, string.Format(" {0}%", (stateResult._EffectValue1 / 100.0f)));
                }
                optionLabels[2].enabled = true;
            }
        }

        // Reactivated here because Disp deactivates it for non-rune items.
        description.gameObject.SetActiveRecursively(true);

        description.text = item.m_szItemDesc;
    }
}
