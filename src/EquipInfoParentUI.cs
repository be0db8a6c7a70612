/*
 * Switches one actor's info panel between an equipment view and a rune view. SetActor activates
 * the panel, stores the actor and opens the item view. ShowInfo shows one child panel, swaps the
 * two tab sprites and passes the actor to the visible panel. The change-avatar UI appears only in
 * the village scene, while CharInfoUI is open and the item view is selected. ShowItemInfo and
 * ShowRuneInfo also set CharInfoUI's category to match.
 */
using UnityEngine;

public class EquipInfoParentUI : MonoBehaviour
{
	public enum EquipType : int
	{
		None = 0,
		Item = 1,
		Rune = 2,
	}

	public EquipInfoUI itemInfoUI;
	public EquipRuneInfoUI ruenInfoUI;

	private UISprite itemInfoBtnSprite;
	private UISprite runeInfoBtnSprite;
	
	private DnActor actor;
    public EquipType equipType;
    private bool isShowChageAvatar;
    private ChangeAvatarUI changeAvatarUI;

	void Awake()
	{
		itemInfoUI = SundriesFunc.GetComponentInChildren<EquipInfoUI>(gameObject, "_EquipInfo");
		ruenInfoUI = SundriesFunc.GetComponentInChildren<EquipRuneInfoUI>(gameObject, "_EquipRuneInfo");

		itemInfoBtnSprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "BtnEquipItemInfoSprite");
		runeInfoBtnSprite = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "BtnEquipRuneInfoSprite");
        changeAvatarUI = gameObject.GetComponent<ChangeAvatarUI>();
	}

	public void SetActor(DnActor getActor)
	{
		gameObject.SetActiveRecursively(true);

		actor = getActor;

		ShowInfo(EquipType.Item);
	}

	public void ShowInfo(EquipType type)
	{
		equipType = type;
		// EquipType.None matches neither branch, so panels and sprites keep their state; only
		// equipType is stored and the change-avatar UI is hidden.
		if (type == EquipType.Item)
		{
			ruenInfoUI.gameObject.SetActive(false);
			itemInfoUI.gameObject.SetActive(true);
            itemInfoBtnSprite.spriteName = "Character_division_T";
            runeInfoBtnSprite.spriteName = "Character_division_N";

			itemInfoUI.SetActor(actor);
		}
		else if (type == EquipType.Rune)
		{
			itemInfoUI.gameObject.SetActive(false);
			ruenInfoUI.gameObject.SetActive(true);
            itemInfoBtnSprite.spriteName = "Character_division_N";
            runeInfoBtnSprite.spriteName = "Character_division_T";

			ruenInfoUI.Disp(actor);
		}

        // The scene type is checked first, so CharInfoUI.Instance is read only in the village
        // scene, where it must be non-null.
        isShowChageAvatar = DnMainFrame.sceneType == DnMainFrame.SceneType.village && CharInfoUI.Instance.gameObject.activeSelf && type == EquipType.Item;
        changeAvatarUI.ShowChangeAvatar(isShowChageAvatar);
        if ( isShowChageAvatar == true )
        {
            SetChangeAvatarUI(actor);
        }
	}

	private void ShowItemInfo()
	{
		ShowInfo(EquipType.Item);

		// ShowInfo runs before this check, so the view switches even when CharInfoUI has no
		// instance; only the category sync is skipped.
		if (CharInfoUI.Instance == null)
			return;

		if (CharInfoUI.Instance.gameObject.activeSelf)
		{
			CharInfoUI.Instance.SetCategory(CharInfoUI.CATEGORY_TYPE.CATEGORY_TYPE_All, true);
		}
	}

	private void ShowRuneInfo()
	{
		ShowInfo(EquipType.Rune);

		if (CharInfoUI.Instance == null)
			return;

		if (CharInfoUI.Instance.gameObject.activeSelf)
		{
			CharInfoUI.Instance.SetCategory(CharInfoUI.CATEGORY_TYPE.CATEGORY_TYPE_Blazon, true);
		}
	}

    public void SetChangeAvatarUI(DnActor actor)
    {
        changeAvatarUI.SetActor(actor);
    }

    public void OnRes_ChangeAvatar(bool isShow)
    {
        changeAvatarUI.OnRes_ChangeAvatar(isShow);
    }
}
