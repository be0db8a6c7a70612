/*
 * Drives one equipment slot on a character screen: it shows the equipped item's icon, grade frame,
 * enchant and max badges, gem sockets and costume-set markers. SetItem is the entry point; it
 * decides whether the slot is emptied, lightly refreshed or fully rebuilt, and the rebuild lays
 * out sockets through InitSocket and MakeSocketUI. Update then polls the current item every frame
 * so enchant changes appear without another SetItem call. Child widgets are looked up by name in
 * Awake, so SetItem, Update and the socket code rely on Awake having run first. The equip particle
 * and sound are static and shared by every slot instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSlotUI : MonoBehaviour
{
    /// <summary>
    /// Horizontal spacing between socket icons. Socket n sits at x = -23 + n * 18, so index 2 lands
    /// at x = 13.
    /// </summary>
    private const float SOCKET_UI_INTERVAL = 18f;
    /// <summary>
    /// Applied after MakePixelPerfect, so a gem icon is drawn at 40% of its native sprite size.
    /// </summary>
    private const float SOCKET_UI_SCALE = 0.4f;
    private Vector3 SOCKET_UI_DEFAULT_POS = new Vector3(-23, 0f, 0f);

    /// <summary>
    /// _MaxCount is the last member, so its value (9) equals the number of real slot kinds before
    /// it.
    /// </summary>
    public enum SlotType
    {
        _Helmet,
        _Armor,
        _Hand,
        _Weapon,
        _Ring,
        _Neck,
        _Hat,
        _Mask,
        _Back,
        _MaxCount,
    }

    public UISprite slot;
    public UISprite slot_item;

    private DnItem mItem;

    private static GameObject sEquipEffect = null;

    private static AudioClip sItemEquipSound;

    // Item Grade BG
    UISlicedSprite mEquipBG;

    // Item Enchant Text
    UILabel mEnchantLabel;
    UISprite mCostumeIcon;
    UISprite mMaxIcon;
    UISprite mSetIcon;
    UISprite mEnchantBG;
    DnActor mActor;

    public bool isCostume = false;
    GameObject mSocketInfo;
    GameObject mSocket;
    int mCurUseSocketCount = 0;
    List<GameObject> mSocketClones = new List<GameObject>();

    // costume set
    string costumeSetEquipBG = "";
    string costumeSetCostumeIconName = "";

    void Awake()
    {
        // The original sprite names are saved right after lookup. UpdateCostumeSetIcon later
        // restores the costume icon to costumeSetCostumeIconName when a set is incomplete.
        mEquipBG = SundriesFunc.GetComponentInChildren<UISlicedSprite>(this.gameObject, "Equip");
        costumeSetEquipBG = mEquipBG.spriteName;

        mEnchantLabel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "EnchantLabel");
        // Keeps the label's x and y and only moves its local z to -7.
        mEnchantLabel.transform.localPosition = new Vector3(mEnchantLabel.transform.localPosition.x,
                                                            mEnchantLabel.transform.localPosition.y,
                                                            -7);


        // The prefab and clip are loaded only once, by the first slot whose Awake runs. All later
        // slots reuse them until OnDestroy clears them.
        if (ItemSlotUI.sEquipEffect == null)
        {
            ItemSlotUI.sEquipEffect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select_pc/village_select_pc_effect02_prefab");
        }

        if (ItemSlotUI.sItemEquipSound == null)
        {
            ItemSlotUI.sItemEquipSound = Singleton<EtResMng>.Instance.Load<AudioClip>("Sound/Effect/Item_Gauntlet_Equip");
        }

        mCostumeIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "CostumeIcon");
        costumeSetCostumeIconName = mCostumeIcon.spriteName;
        mMaxIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "MaxIcon");
        mSetIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "SetIcon");
        mEnchantBG = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "EnchantBG");
        // The socket template must be found under SocketInfo. InitSocket and MakeSocketUI use it
        // as socket index 0 and as the source for clones.
        mSocketInfo = SundriesFunc.FindChildObject(this.gameObject, "SocketInfo");
        mSocket = SundriesFunc.FindChildObject(mSocketInfo, "Socket");
    }

	/// <summary>
	/// Clearing the statics makes the next slot's Awake load the effect and sound again.
	/// </summary>
	void OnDestroy() {
        sEquipEffect = null;
        sItemEquipSound = null;
	}

	void Start () {
    }
	
	void OnEnable () {
       
    }

    void OnDisable()
    {
        SetItem(null, null);
    }

    void Update()
    {
        // Polled every frame rather than in SetItem, so the +N label and max icon follow enchant
        // changes on the same item. For example, EnchantCount 3 shows "+3"; 0 hides both the label
        // and its background.
        if (mItem != null)
        {
	        if (mItem.IsEnchantMax())
	        {
	            mMaxIcon.enabled = true;
            }
            else
            {
                mMaxIcon.enabled = false;
            }

            if (mItem.EnchantCount > 0)
            {
	            mEnchantLabel.enabled = true;
	            mEnchantLabel.text = string.Format("+{0}", mItem.EnchantCount.ToString());	
                mEnchantBG.enabled = true;
            }
            else
            {
	            mEnchantLabel.enabled = false;
	            mEnchantBG.enabled = false;
            }
        }
    }

    public DnItem GetItem()
    {
        return mItem;
    }

	/// <summary>
	/// Three paths. A null item empties the slot. The same item only refreshes sockets and costume
	/// markers. A different item rebuilds everything. For a non-null item kActor must be non-null,
	/// because UpdateCostumeSetIcon reads its parts.
	/// </summary>
	public void SetItem(DnItem item, DnActor kActor)
    {
        if(this.gameObject == null )
        {
            return;
        }

        // Inactive slots are skipped entirely, so nothing is changed and mActor is not stored.
        if (!NGUITools.GetActive(this.gameObject))
        {
            return;
        }

        // mActor is stored before PlayEquipEffect, which uses it for the sound position.
        mActor = kActor;
	
		// The effect plays only in the village, only when the item actually changes, and only
		// while CharInfoUI's event flag is set. Clearing the flag limits it to one play per event.
		if (DnMainFrame.sceneType == DnMainFrame.SceneType.village && item != mItem && CharInfoUI.Instance.mEventFlag)
		{
			PlayEquipEffect();
			CharInfoUI.Instance.mEventFlag = false;
		}

		// The empty path never touches kActor, so it is the only path that accepts a null actor.
		if (item == null)
        {
            slot.enabled = true;
            slot_item.enabled = false;

            mEnchantLabel.enabled = false;
            mEnchantBG.enabled = false;
            mMaxIcon.enabled = false;

            mItem = null;

            mEquipBG.spriteName = "Character_Equipment_01";
            mCostumeIcon.enabled = false;
            mSetIcon.enabled = false;

            // Both the socket container and everything under it are hidden, including clones left
            // over from a previous item.
            mSocketInfo.gameObject.SetActiveRecursively(false);
            hiddenGemSocket();
        }
		else if (item == mItem)
        {
            // equip, added socket
            if (mCurUseSocketCount != item.UseSocketCount)
            {
                // The sockets are rebuilt only when the used-socket count differs from the
                // recorded one, for example after a gem takes the count from 1 to 2.
                InitSocket(item);
            }

            mCurUseSocketCount = item.UseSocketCount;
            UpdateCostumeSetIcon(item, kActor);

            return;
        }
        else
        {
            mItem = item;
            // The grade frame comes from GetEquipBGSpriteName. UpdateCostumeSetIcon below may
            // overwrite it with a costume frame.
            mEquipBG.spriteName = GetEquipBGSpriteName(item.m_ItemGrade);

            slot.enabled = false;
            slot_item.enabled = true;
            // A nonzero set id shows the set badge. UpdateCostumeSetIcon can still hide that badge
            // again.
            if (mItem.m_SetId != 0) mSetIcon.enabled = true;
            else mSetIcon.enabled = false;

            if (isCostume) {
                mCostumeIcon.enabled = true;
            }
            else {
                mCostumeIcon.enabled = false;
            }

            slot_item.atlas = DnGUITools.GetUIAtlas(mItem.m_szAtlasName);
            slot_item.spriteName = mItem.m_IconName;
            // A new item always rebuilds its sockets, regardless of mCurUseSocketCount.
            InitSocket(item);

            UpdateCostumeSetIcon(item, kActor);
        }
    }

    /// <summary>
    /// GetComponentsInChildren also returns SocketInfo's own transform, so the container itself is
    /// collapsed to zero scale too.
    /// </summary>
    void hiddenGemSocket()
    {
        if (mSocketInfo == null)
            return;

        Transform[] kUIs = mSocketInfo.GetComponentsInChildren<Transform>();
        foreach (Transform kUI in kUIs)
        {
            kUI.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// The method first collapses everything and destroys earlier clones, but keeps the template.
    /// It then walks the socket indices in three consecutive ranges that share one counter: gems,
    /// open sockets, then locked sockets. For example, 1 gem, SocketCount 2 and MaxSocketCount 3
    /// gives index 0 with a gem, index 1 open and index 2 locked.
    /// </summary>
    void InitSocket(DnItem kItem)
    {
        hiddenGemSocket();

        foreach (GameObject kClone in mSocketClones)
        {
            if (kClone != null) Destroy(kClone);
        }
        mSocketClones.Clear();

        if (kItem == null)
        {
            return;
        }

        // This undoes hiddenGemSocket's zero scale on the container. Each socket's own scale is
        // then set by MakeSocketUI.
        mSocketInfo.gameObject.SetActiveRecursively(true);
        mSocketInfo.transform.localScale = Vector3.one;

        int i = 0;
        for (; i < kItem.mSocketGemList.Count; ++i)
        {
            MakeSocketUI(i, kItem.mSocketGemList[i]);
        }

        // The counter continues from the gem loop. If there are more gems than SocketCount, this
        // loop does not run.
        for(; i < kItem.SocketCount; ++i)
        {
            MakeSocketUI(i, null);
        }

        for (; i < kItem.MaxSocketCount; ++i)
        {
            MakeSocketUI(i, null, true);
        }

        // With no sockets at all, the template is deactivated. The next InitSocket reactivates it
        // through the recursive call on SocketInfo.
        if (kItem.MaxSocketCount == 0)
        {
            mSocket.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Index 0 reuses the template. Every higher index clones it and records the clone so the next
    /// InitSocket can destroy it. Only a socket with a gem id above 0 stays visible; open and
    /// locked indices are positioned but scaled to zero.
    /// </summary>
    void MakeSocketUI(int nCount, DnItemNet.GemInfo kGem, bool bLock = false)
    {
        GameObject kSocket = null;

        if (nCount == 0)
        {
            kSocket = mSocket;
        }
        else
        {
            kSocket = SundriesFunc.Instantiate(mSocket);
            mSocketClones.Add(kSocket);
        }

        kSocket.transform.parent = mSocketInfo.transform;
        kSocket.transform.localScale = Vector3.one;
        // The position is rewritten each time because the template keeps its last position between
        // rebuilds.
        kSocket.transform.localPosition = SOCKET_UI_DEFAULT_POS + (Vector3.right * (nCount * SOCKET_UI_INTERVAL));

        UISprite kSprite = SundriesFunc.GetComponentInChildren<UISprite>(kSocket, "GemIcon");

        // The gem's atlas and icon come from the item table by GemID.
        if (kGem != null && 0 < kGem.GemID)
        {
            THitem gem = Singleton<DnTableMng>.Instance.GetItem<THitem>(kGem.GemID, false);

            kSprite.atlas = DnGUITools.GetUIAtlas(gem._AtlasName);
            kSprite.spriteName = gem._IconName;
            kSprite.MakePixelPerfect();

            kSprite.transform.localScale *= SOCKET_UI_SCALE;
        }
        else
        {
            kSocket.transform.localScale = Vector3.zero;
        }
    }

	/// <summary>
	/// Requires mActor to be set, because the sound plays at that actor's position at volume 0.5.
	/// </summary>
	public void PlayEquipEffect()
	{
		GameObject effect = SundriesFunc.Instantiate(sEquipEffect);

		if(null == effect)
			return;

		// The effect is moved to the gui layer and parented under the slot. It sits at local z -3
		// with a uniform scale of 320.
		SundriesFunc.ChangeLayer(effect, "gui");
		effect.transform.transform.parent = transform;
		effect.transform.localPosition = new Vector3(0, 0, -3);
		effect.transform.localScale = new Vector3(320, 320, 320);

		Singleton<EtSoundMng>.Instance.PlaySound(sItemEquipSound, mActor.gameObject.transform.position, 0.5f);
	}

    /// <summary>
    /// If the slot belongs to the local player, the item is compared with itself and a different
    /// flag set is passed. For anyone else, the local player's matching part is passed as the first
    /// argument.
    /// </summary>
    void ShowItemInfo()
    {
        if (mItem == null || mActor == null)
        {
            return;
        }

        if( mActor == DnActor.s_LocalActor)
        {
            ItemInfoUI.Instance.Open(mItem, mItem, false, true, true);
        }
        else
        {
            // opt 나 max를 내가 가진 파츠리스트에서 파싱해서옴
            DnItem previewInfo = DnActor.s_LocalActor.PartsBody.GetParts(mItem);

            ItemInfoUI.Instance.Open(previewInfo, mItem, false, false, true);
        }
    }

    /// <summary>
    /// Unlike ShowItemInfo, this always uses the local player's matching part, even when the slot
    /// belongs to the local player.
    /// </summary>
    void ShowItemInfoFromPvp() {

        if (mItem == null || mActor == null) {
            return;
        }

        // opt 나 max를 내가 가진 파츠리스트에서 파싱해서옴
        DnItem previewInfo = DnActor.s_LocalActor.PartsBody.GetParts(mItem);

        ItemInfoUI.Instance.Open(previewInfo, mItem, false, false, true);

    }

    // Get Grade Shader Image
    string GetEquipBGSpriteName(DnItem.ItemGrade eGrade)
    {
        // The sprite number is the grade's integer value plus 2, padded to two digits. A grade
        // value of 0 gives "Character_Equipment_02", and 3 gives "_05". The empty slot uses "_01".
        return string.Format("Character_Equipment_{0:00}", (int)eGrade + 2 );
    }

    public void UpdateCostumeSetIcon(DnItem item, DnActor kActor)
    {
        // The parts list is indexed by 10, 11 and 12 below, so it must hold at least 13 entries.
        DnParts[] parts = kActor.PartsBody.GetPartsList(false);
        Dictionary<int, string> costumeSets = new Dictionary<int, string>();
        costumeSets.Add(10, "_CostumeSet_Back");
        costumeSets.Add(11, "_CostumeSet_Mask");
        costumeSets.Add(12, "_CostumeSet_Hat");

        // A marker is applied only when the actor's part at that index has the same class id as
        // this item. Each matching index rewrites the same two sprites.
        foreach (KeyValuePair<int, string> kv in costumeSets) {
            if (parts[kv.Key] != null && parts[kv.Key].m_nClassID == item.m_nClassID) {
                // A complete set gets the "_03" costume frame and the set icon. Otherwise it gets
                // the "_02" frame and the icon name saved in Awake. In both cases the regular set
                // badge is hidden.
                if (item.CheckCostumeSet(kv.Value)) {
                    mEquipBG.spriteName = "Character_Costume_03";
                    mCostumeIcon.spriteName = "Item_ListIcon_07";
                    mCostumeIcon.gameObject.SetActiveRecursively(true);
                    mSetIcon.gameObject.SetActiveRecursively(false);
                }
                else {
                    mEquipBG.spriteName = "Character_Costume_02";
                    mCostumeIcon.spriteName = costumeSetCostumeIconName;
                    mCostumeIcon.gameObject.SetActiveRecursively(true);
                    mSetIcon.gameObject.SetActiveRecursively(false);
                }
            }
        }
    }
}
