/*
 * Fills a three-row challenge record panel and a list of dropped items for one dungeon. Awake
 * resolves child widgets by name and records the item icon's starting position, so it must run
 * before SetFloorInfo. For each rank 1–3, SetFloorInfo asks DnMissionGenerator for a reward and
 * shows it as a wealth icon or an item-category icon with a label. It may also append an extra
 * star reward to the third row and shift the icons. It then rebuilds the drop grid from the
 * "dungeonitemdrop" table rows whose _DungeonID matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeRecordUI : MonoBehaviour {
    UILabel mLblTitle = null;
    /// <summary>
    /// Indexed by rank minus one: index 0 is rank 1, and index 2 is the third row, which also gets
    /// the optional star reward text.
    /// </summary>
    private UILabel[] mLblResult = new UILabel[3];
    private UISprite[] mSprResultIcon = new UISprite[3];
    private UISprite mSprResultItemIcon = null;
    private UISprite msprRewardStarIcon = null;
    /// <summary>
    /// Local position of the item icon as captured in Awake, used to put both icons back when the
    /// star reward is shown.
    /// </summary>
    private Vector3 mResultItemBasePos = Vector3.zero;
    private UIGrid mGridRoot = null;
    /// <summary>
    /// Prefab loaded once in Awake and instantiated once per drop-table row in SetDropItemInfo.
    /// </summary>
    private GameObject mgoRecordItemObj = null;

    /// <summary>
    /// Only toggles the panel's active state; it does not refresh its contents, which is done by
    /// SetFloorInfo.
    /// </summary>
    public void Open( bool bShow )
    {
        DnGUITools.SetActive( this.gameObject, bShow );
    }

    void Awake () {
        mLblTitle = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Text_Title" );
        if ( null != mLblTitle )
        {
            mLblTitle.text = Singleton<UIStringMng>.Instance.GetString( 4646 );
        }

        mSprResultItemIcon = SundriesFunc.GetComponentInChildren<UISprite>( gameObject, "RewardIcon_Item" );
        msprRewardStarIcon = SundriesFunc.GetComponentInChildren<UISprite>( gameObject, "RewardIcon_Star" );
        // The star icon starts hidden; SetFloorInfo enables it only when an extra star reward is
        // found.
        msprRewardStarIcon.enabled = false;
        // This is read after the lookup, so a missing "RewardIcon_Item" child fails here, before
        // the row widgets are resolved.
        mResultItemBasePos = mSprResultItemIcon.transform.localPosition;

        for ( int i = 0; i < 3; ++i )
        {
            // "D2" pads the rank to two digits, so rank 1 looks up "mission01_text" and
            // "mission01_icon".
            mLblResult[i] = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, string.Format( "mission{0}_text", ( i + 1 ).ToString( "D2" ) ) );
            mSprResultIcon[i] = SundriesFunc.GetComponentInChildren<UISprite>( gameObject, string.Format( "mission{0}_icon", ( i + 1 ).ToString( "D2" ) ) );
        }

        mGridRoot = SundriesFunc.GetComponentInChildren<UIGrid>( gameObject, "UIGrid" );
        mgoRecordItemObj = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/DungeonChallengeRecordItem" );
    }

    void OnClose()
    {
        DnGUITools.SetActive( this.gameObject, false );
    }

    /// <summary>
    /// Refreshes all three reward rows, then the drop list, for the given dungeon table ID.
    /// </summary>
    public void SetFloorInfo( int nDungeonTableID )
    {
        DnMission.eResultType kResult;
        int nValue;
        for ( int i = 0; i < 3; ++i )
        {
            DnItemNet kItemNet = new DnItemNet();
            // Passing true with rank i + 1 asks for that rank's reward. If it fails, the row keeps
            // its previous contents and the star layout step below is skipped for this pass.
            if ( DnMissionGenerator.GetDungeonClearRankResult( nDungeonTableID, true, i + 1, out kResult, out nValue, kItemNet ) == false )
            {
                Debug.Log( "Failed!! kResult == null!!!" );
            }
            else
            {
                switch ( kResult )
                {
                    case DnMission.eResultType.CASH:
                        {
                            mSprResultIcon[i].enabled = true;
                            mSprResultItemIcon.enabled = false;
                            SundriesFunc.ChangeSpriteIcon( mSprResultIcon[i], DnGameAttribute.GetWealthTypeIconName( WealthType.Cash ) );
                            mLblResult[i].text = string.Format( Singleton<UIStringMng>.Instance.GetString( 4603 ), nValue );
                            mSprResultIcon[i].color = new Color( 1, 1, 1 );
                        }
                        break;
                    case DnMission.eResultType.STAR:
                        {
                            mSprResultIcon[i].enabled = true;
                            mSprResultItemIcon.enabled = false;
                            SundriesFunc.ChangeSpriteIcon( mSprResultIcon[i], DnGameAttribute.GetWealthTypeIconName( WealthType.Star ) );
                            mLblResult[i].text = string.Format( Singleton<UIStringMng>.Instance.GetString( 4900 ), nValue );
                            mSprResultIcon[i].color = new Color( 1, 1, 1 );
                        }
                        break;
                    case DnMission.eResultType.GOLD:
                        {
                            mSprResultIcon[i].enabled = true;
                            mSprResultItemIcon.enabled = false;
                            SundriesFunc.ChangeSpriteIcon( mSprResultIcon[i], DnGameAttribute.GetWealthTypeIconName( WealthType.Gold ) );
                            mLblResult[i].text = string.Format( Singleton<UIStringMng>.Instance.GetString( 4602 ), nValue );
                            mSprResultIcon[i].color = new Color( 1, 1, 1 );
                        }
                        break;
                    case DnMission.eResultType.ITEM:
                        {
                            mSprResultIcon[i].enabled = true;
                            mSprResultItemIcon.enabled = false;
                            string strIconName = string.Empty;
                            string strDesc = string.Empty;
                            THitem kItemData = Singleton<DnTableMng>.Instance.GetItem<THitem>( kItemNet.ItemID );
                            // Returning here leaves any later rows and the drop grid unrefreshed,
                            // because the rest of SetFloorInfo is skipped.
                            if ( null == kItemData )
                                return;

                            DnItem.ItemType kType = (DnItem.ItemType)kItemData._ItemType;
                            switch ( kType )
                            {
                                case DnItem.ItemType._Weapon:
                                    {
                                        strIconName = "tap_menu_icon_weapon_nm";
                                        strDesc = Singleton<UIStringMng>.Instance.GetString( 4650 );
                                    }
                                    break;
                                case DnItem.ItemType._Parts:
                                case DnItem.ItemType._Costume:
                                case DnItem.ItemType._HumanBody:
                                    {
                                        strIconName = "tap_menu_icon_armor_nm";
                                        strDesc = Singleton<UIStringMng>.Instance.GetString( 4651 );
                                    }
                                    break;
                                case DnItem.ItemType._Accessory:
                                    {
                                        strIconName = "tap_menu_icon_acc_nm";
                                        strDesc = Singleton<UIStringMng>.Instance.GetString( 4652 );
                                    }
                                    break;
                                // An unknown item type keeps the weapon icon and leaves strDesc
                                // empty, so the row's label is cleared.
                                default:
                                    {
                                        Debug.LogWarning( "Failed!! GetItemType!! ItemType:" + kType );
                                        strIconName = "tap_menu_icon_weapon_nm";
                                    }
                                    break;
                            }
                            SundriesFunc.ChangeSpriteIcon( mSprResultIcon[i], strIconName );
                            // Item-category icons are tinted black, while the wealth icons above
                            // are reset to white.
                            mSprResultIcon[i].color = new Color( 0, 0, 0 );
                            mLblResult[i].text = strDesc;
                        }
                        break;
                }

                bool bSetIcon = false;
                // The star bonus always targets the third row, whatever rank the loop is on, so
                // this block runs again on every successful pass.
                int nStarResultIndex = 2;
                // The extra star reward is looked up only when the dungeon does not reward cash.
                bool bRewardCash = Task<DungeonTask>.Instance.IsRewardCash( nDungeonTableID );
                if ( !bRewardCash )
                {
                    DnMission.eResultType kStarResult;
                    int nStarValue;
                    DnItemNet kStarItemNet = new DnItemNet();
                    // Passing false with rank 3 looks up the star reward rather than the normal
                    // rank reward.
                    if ( DnMissionGenerator.GetDungeonClearRankResult( nDungeonTableID, false, 3, out kStarResult, out nStarValue, kStarItemNet ) )
                    {
                        bSetIcon = true;
                        msprRewardStarIcon.enabled = true;
                        // Appends to whatever the third label holds at that moment instead of
                        // replacing it.
                        mLblResult[nStarResultIndex].text = mLblResult[nStarResultIndex].text + string.Format( Singleton<UIStringMng>.Instance.GetString( 4900 ), nStarValue );
                    }
                }

                // With no star reward, both icons keep their y and z but move to x = 0. With a
                // star reward, both go back to the position saved in Awake.
                if ( false == bSetIcon )
                {
                    Vector3 vBasePos = Vector3.zero;
                    vBasePos = mSprResultItemIcon.transform.localPosition;
                    mSprResultItemIcon.transform.localPosition = new Vector3( 0, vBasePos.y, vBasePos.z );

                    vBasePos = mSprResultIcon[nStarResultIndex].transform.localPosition;
                    mSprResultIcon[nStarResultIndex].transform.localPosition = new Vector3( 0, vBasePos.y, vBasePos.z );

                    msprRewardStarIcon.enabled = false;
                }
                else
                {
                    // The third row's icon is placed at the item icon's saved position, not at a
                    // position of its own.
                    mSprResultIcon[nStarResultIndex].transform.localPosition = mResultItemBasePos;
                    mSprResultItemIcon.transform.localPosition = mResultItemBasePos;
                }
            }
        }

        // Runs even if every rank lookup failed; only the item-data early return above skips it.
        SetDropItemInfo( nDungeonTableID );
    }

    void SetDropItemInfo( int nDungeonTableID )
    {
        if ( null == mGridRoot )
            return;

        // Existing entries are removed first, so repeated calls do not stack old drop items.
        DnGUITools.ClearChildren( mGridRoot.gameObject );
        List<ITableHeader> kTable = Singleton<DnTableMng>.Instance.Value2ItemList( "dungeonitemdrop", "_DungeonID", nDungeonTableID );
        // The foreach casts each returned header to THdungeonitemdrop. A child is added before its
        // component check, so a failed check still leaves an object in the grid.
        foreach ( THdungeonitemdrop work in kTable )
        {
            GameObject go = DnGUITools.AddChildItem( mGridRoot.gameObject, mgoRecordItemObj );
            DungeonChallengeRecordItem temp_record = SundriesFunc.GetComponent<DungeonChallengeRecordItem>( go );
            if ( null == temp_record )
            {
                Debug.Log( "Failed!! DungeonChallengeRecordItem GetComponent == null!!" );
                continue;
            }

            temp_record.SetDropItemInfo( work.TableID );
        }

        // Moves the grid left by half its total span so the cells are centred. For example, with
        // cellWidth 100 and 3 children, x becomes -(100 × 0.5 × 2) = -100. With one child the
        // offset is 0.
        mGridRoot.repositionNow = true;
        mGridRoot.transform.localPosition = new Vector3( -( mGridRoot.cellWidth * 0.5f * ( mGridRoot.transform.childCount - 1 ) ),
            mGridRoot.transform.localPosition.y, mGridRoot.transform.localPosition.z );

    }
}
