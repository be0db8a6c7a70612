/*
 * Sets up one item slot in a result list. Awake finds the icon sprite. Start makes the slot's
 * parent the checkbox radio root, so sibling slots act as one choice group. SetItemID keeps the
 * item's UniqueID and looks up its table row by class ID to set the icon's atlas and sprite.
 */
using UnityEngine;

public class DungeonResultPickUpItem : MonoBehaviour
{
    void Awake()
    {
        msprItemIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Item Icon 01");
    }
   
    void Start()
    {
        UICheckbox checkBox = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject);
        // Only fills the radio root when none was assigned, so a root set in the prefab is kept.
        if (null != checkBox  && null == checkBox.radioButtonRoot)
        {
            checkBox.radioButtonRoot = transform.parent;
        }
    }

    void Update()
    {

    }
   
    public void SetItemID(DnItem kPickupItem)
    {
        nItemSerialID = kPickupItem.UniqueID;

        THitem hItem = Singleton<DnTableMng>.Instance.GetItem<THitem>(kPickupItem.m_nClassID);

        if (null != msprItemIcon)
        {
            msprItemIcon.atlas = DnGUITools.GetUIAtlas(hItem._AtlasName);
            msprItemIcon.spriteName = hItem._IconName;
        }
    }
    
    UISprite msprItemIcon;
    public long nItemSerialID;
}
