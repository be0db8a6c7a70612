/*
 * A quick-switch slot for one character. Awake finds its widgets by name, SetEnable shows or hides
 * them together with the click collider, and a click flags CharInfoUI and sends a request to make
 * CharacterUnique the current character.
 */
using UnityEngine;

public class CharacterSlotItemUI : MonoBehaviour
{
    // UI
    public UILabel lbNumber          { get; set; }
    public UISprite sprIcon          { get; set; }
    public UILabel lbLevel           { get; set; }
    private UISprite sprNumberBG     { get; set; }
    private UISprite sprForGround    { get; set; }

    /// <summary>
    /// Set by CharacterSlotsUI when it fills the slot.
    /// </summary>
    public long CharacterUnique { get; set; }

    // Use this for initialization
    void Awake()
    {
        lbNumber = gameObject.GetComponentInChildren<UILabel>("NumberLabel");
        sprIcon = gameObject.GetComponentInChildren<UISprite>("Icon");
        lbLevel = gameObject.GetComponentInChildren<UILabel>("LevelLabel");
        sprNumberBG = gameObject.GetComponentInChildren<UISprite>("NumberBG");
        sprForGround = gameObject.GetComponentInChildren<UISprite>("ForeGround");
    }

    void Start()
    {

    }

    public void SetEnable(bool bEnable)
    {
        if (lbNumber)
        {
            lbNumber.gameObject.SetActive(bEnable);
        }

        if (sprIcon)
        {
            sprIcon.gameObject.SetActive(bEnable);
        }

        if (lbLevel)
        {
            lbLevel.gameObject.SetActive(bEnable);
        }

        if (sprNumberBG)
        {
            sprNumberBG.gameObject.SetActive(bEnable);
        }

        if (sprForGround)
        {
            sprForGround.gameObject.SetActive(bEnable);
        }

        // Disabling the collider keeps an empty slot from receiving clicks. The object must carry
        // a BoxCollider.
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        collider.enabled = bEnable;
    }

    void OnClickSlot()
    {
        Debug.Log("CharacterSlotItemUI::OnClickSlot()");

        // The flag is set before the request is sent.
        CharInfoUI.Instance.mChangeChar = true;

        DnReqCharChangeCurrentChar req = new DnReqCharChangeCurrentChar();
        req.m_nChangeCharacterUnique = CharacterUnique;
        Singleton<PmNetworkManager>.Instance.SendWebPacketChar(DnProtocol.eSubCommand_Char.CHANGE_CURRENT_CHAR, req);
    }
}
