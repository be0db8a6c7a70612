/*
 * Shows one selectable use item on the dungeon entry screen. SetItem takes the icon from the
 * THfarmelement table row with the given ID, and each checkbox change is reported to eventReceiver
 * through OnSelectUseItem, which can then read Checked or call UnSelectItem.
 */
using UnityEngine;

public class EnterDungeonItemUseItem : MonoBehaviour
{
    private UISprite    m_sprIcon;  //  판매 아이템 아이콘
    private UICheckbox  m_chkbox;   //  대상 선택 여부

    /// <summary>
    /// False when no checkbox child was found.
    /// </summary>
    public bool         Checked { get { return ( null != m_chkbox ? m_chkbox.isChecked : false ); } }

    [HideInInspector]
    public GameObject   eventReceiver;

    [HideInInspector]
    public int          FarmelementID;  //  테이블의 ID. 결국 아이템 정보 테이블을 뜻한다.

    void Awake()
    {
        m_sprIcon   = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "Icon");
        m_chkbox    = SundriesFunc.GetComponentInChildren<UICheckbox>(this.gameObject);
    }

    void Start()
    {
    }

    public void SetItem( int nItemID )
    {
        FarmelementID           = nItemID;
        THfarmelement kElement  = Singleton<DnTableMng>.Instance.GetItem<THfarmelement>( nItemID );
        m_sprIcon.spriteName    = kElement._Icon;
    }
    
    /// <summary>
    /// Sent for both checking and unchecking; the receiver reads Checked to tell them apart.
    /// </summary>
    void OnSelectItem( bool bCheck )
    {
        if ( null != eventReceiver )
            eventReceiver.SendMessage( "OnSelectUseItem", this, SendMessageOptions.DontRequireReceiver);
    }

    public void UnSelectItem()
    {
        if ( null!=m_chkbox)
            m_chkbox.isChecked = false;
    }
}
