/*
 * A singleton character window that shows at most one of three sub-panels (character info, skill,
 * inventory) and moves the camera around it. Open records the actor and panel type, closes all
 * three sub-panels, then opens the chosen one. It can also switch to an equip-view camera whose
 * activation callback opens the equipment slot panel. Close clears that state, shuts the
 * sub-panels and related popups, and restores a camera based on the scene type and the back-blind
 * setting. While enabled, the window also closes on the "CharcterUI_Close" message.
 */
using System;
using UnityEngine;
using ItemSlot = ItemSlotUI.SlotType;

public class CharacterUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened window.
    /// </summary>
    public static CharacterUI Instance = null;

    public enum Type
    {
        _None,
        _CharacterInfo,
        _Skill,
        _Inventory,
    }

    /// <summary>
    /// Stays _None until the first Open; Open compares against it to ignore a repeat request for
    /// the panel already shown.
    /// </summary>
    private Type mCurrentType = Type._None;

    private DnActor mActor = null;
    /// <summary>
    /// Only the charID overload sets this, and it reaches only the character info panel; Close
    /// resets it to 0.
    /// </summary>
    private long mCharID = 0;

    private UISprite backBlind;
    /// <summary>
    /// Picks which camera-restoring branch Close takes.
    /// </summary>
    private bool enableBlind = false;

    /// <summary>
    /// Stored only when the window opens from inactive with bEquipCamera set, and cleared once
    /// Close restores it.
    /// </summary>
    private DnCamera mPrevCamera;

    void Awake()
    {
        Instance = this;
        backBlind = gameObject.GetComponentInChildren<UISprite>("BackBlind");
    }

    public void Open(Type type, DnActor actor, long charID, bool bEquipCamera = true, bool enableBackBlind = false)
    {
        mCharID = charID;
        enableBlind = enableBackBlind;
        // The inner call hides the blind, so the next line applies the requested blind visibility
        // again.
        Open(type, actor, bEquipCamera, false);
        backBlind.transform.parent.gameObject.SetActiveRecursively(enableBackBlind);
    }

    public void Open(Type type, DnActor actor, bool bEquipCamera = true, bool enableBackBlind = false, bool enableTitle = true)
    {
        // A different type while already visible switches panels without moving the camera,
        // because the camera branch needs the window inactive.
        if (DnGUITools.IsActive(gameObject) && mCurrentType == type)
            return;

        enableBlind = enableBackBlind;
        mActor = actor;
        mCurrentType = type;

        // The equip camera comes to the actor, and Close goes back to the camera kept here; the
        // equipment slots open once the camera has arrived.
        if (bEquipCamera && DnGUITools.IsActive(gameObject) == false)
        {
            mPrevCamera = DnCamera.ActiveCamera;
            DnEquipViewCamera camera = DnCamera.SetActive<DnEquipViewCamera>(DnCamera.ActiveCameraEffect.MovePosition, 1f);
            camera.targetActor = mActor;
            camera.onCameraActivated += OnCameraActivated;
        }
        DnGUITools.SetActiveSelf(gameObject, true);

        // Closing every sub-panel first keeps at most one open; _None leaves all of them closed.
        CharacterInfoUI.Instance.Close();
        SkillUI.Instance.Close();
        InventoryUI.Instance.Close();

        switch (type)
        {
            case Type._CharacterInfo:
                CharacterInfoUI.Instance.Open(mActor, mCharID);
                break;
            case Type._Skill:
                SkillUI.Instance.Open();
                break;
            case Type._Inventory:
                InventoryUI.Instance.Open(enableTitle);
                break;
        }

        backBlind.transform.parent.gameObject.SetActiveRecursively(enableBackBlind);
    }

    public void Close()
    {
        // Closing an inactive window does nothing, so repeated close messages are harmless.
        if (DnGUITools.IsActive(gameObject) == false)
            return;

        mCharID = 0;
        mActor = null;

        CharacterInfoUI.Instance.Close();
        SkillUI.Instance.Close();
        InventoryUI.Instance.Close();
        DnGUITools.SetActive(gameObject, false);

        if (InvenMessageBox02.Instance != null && DnGUITools.IsActive(InvenMessageBox02.Instance.gameObject))
            InvenMessageBox02.Instance.Close();
        if (CastUI.Instance != null && DnGUITools.IsActive(CastUI.Instance.gameObject))
            CastUI.Instance.Close();
        if (EnchantUI.Instance != null && DnGUITools.IsActive(EnchantUI.Instance.gameObject))
            EnchantUI.Instance.Close();
        if (CharacterItemSlotUI.Instance != null && DnGUITools.IsActive(CharacterItemSlotUI.Instance.gameObject))
            CharacterItemSlotUI.Instance.Close();

        // Example: blind off in a village with an NPC camera active, so the farm camera is set,
        // then the stored camera if there is one. Outside a village the player camera is set and
        // mPrevCamera is left as it is.
        if ( enableBlind == false )
        {
            if ( DnMainFrame.sceneType == DnMainFrame.SceneType.village )
            {
                if ( DnCamera.IsActive< DnStructureViewCamera>() ||
                    DnCamera.IsActive< DnNpcCamera>() )
                {
                    DnCamera.SetActive< DnFarmCamera >( DnCamera.ActiveCameraEffect.MovePosition, 1f );
                }

                if ( null != mPrevCamera )
                {
                    DnCamera.SetActive( mPrevCamera.GetType(), null, DnCamera.ActiveCameraEffect.MovePosition, 1f );
                    mPrevCamera = null;
                }
            }
            else
                DnCamera.SetActive< DnPlayerCamera >( DnCamera.ActiveCameraEffect.MovePosition, 1f );
        }
        else
        {
            if ( null != mPrevCamera )
            {
                DnCamera.SetActive( mPrevCamera.GetType(), null, DnCamera.ActiveCameraEffect.MovePosition, 1f );

                // After the stored camera is restored, a rest-area camera means the farm base UI
                // reopens on the character control room's function tab.
                if ( DnCamera.IsActive< DnRestAreaCamera >() )
                {
                    FarmBaseUI.Instance.OpenUI( DnStructureBase.Find( DnStructureBase.StructureType.House, DnStructureBase.HouseType.CharacterControlRoom, -1 ),
                        DnStructureBase.TabGroupType.Function );
                }
                    
                mPrevCamera = null;
            }
        }
    }

    private void OnClose()
    {
        Close();
        // 창닫힐때 퀘스트창 활성화
        EtMessenger.Broadcast("OnCloseCharInfo", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void OnCameraActivated()
    {
        // Looked up by type rather than kept, then unsubscribed so this callback runs once for
        // each camera switch.
        DnEquipViewCamera camera = DnCamera.FindCamera<DnEquipViewCamera>() as DnEquipViewCamera;

        if (camera)
        {
            camera.targetActor = null;
            camera.onCameraActivated -= OnCameraActivated;
        }

        // The skill panel gets no equipment slots. The inventory shows the weapon slot only when
        // the slot type is _MaxCount and otherwise keeps the current slot.
        if (mCurrentType != Type._Skill )
        {
            CharacterItemSlotUI.Instance.Open(mActor);

            if ( mCurrentType == Type._Inventory )
            {
                if ( CharacterItemSlotUI.Instance.mCurrSlotType == ItemSlot._MaxCount )
                    CharacterItemSlotUI.Instance.ShowItemSlot( ItemSlot._Weapon );
            }
            else {
                CharacterItemSlotUI.Instance.OnShowAll();
            }
        }
    }

    void OnEnable()
    {
        // Paired with OnDisable, so the close message only reaches an enabled window.
        EtMessenger.AddListener("CharcterUI_Close", Close);
    }

    void OnDisable()
    {
        EtMessenger.RemoveListener("CharcterUI_Close", Close);
    }
}
