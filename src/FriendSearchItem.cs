/*
 * Builds a friend-list header that switches between a gauge mode and a search mode. The gauge mode
 * shows the following count against its slot maximum; the search mode shows a text input.
 * `SetShowType` picks the visible sub-root, and `OnButtonSearch` toggles between the two modes.
 * Selection events on "SelectFriendGridItem" are tracked while enabled, and `Update` enables the
 * delete button only while a grid item is selected. Submitting a search clears cached search
 * results and requests a Search list whose response is raised as "OnUpdateSearchList".
 */
using UnityEngine;

public class FriendSearchItem : MonoBehaviour
{
	public enum ShowType
	{
		None = 0,
		Gauge = 1,			// 슬롯 게이지가 나타나는 형태.
		Search = 2,			// 세로 형태.
		OnlySearch = 3,
	}

	/// <summary>
	/// Points to the most recently awakened instance.
	/// </summary>
	public static FriendSearchItem Instance = null;

	private ShowType	meShowType;			// 타입.

	private GameObject	rootProgressMenu;
	private GameObject	rootSearchMenu;

	private UISlider	mProgressbar;
	private UILabel		mLblProgressCount;
	private UILabel		mLblFullText;
	private UISlicedSprite mSprFullImage;

	private UIInput		mInputSearch;
	private UIImageButton mbtnDel;

	private object mSelectedGridItem = null;

	public void SetShowType(ShowType eShowType, string strDefaultName = "")
	{
		// `None` is rejected: the object is deactivated and the previous type is kept.
		if (eShowType == FriendSearchItem.ShowType.None)
		{
			Debug.Log(string.Format("Failed!! showType!! Type: {0}", eShowType));
			DnGUITools.SetActive(gameObject, false);
			return;
		}

		meShowType					= eShowType;
		mInputSearch.text			= strDefaultName;

		switch (meShowType)
		{
		case ShowType.Gauge:
			{
				DnGUITools.SetActive(rootProgressMenu, true);
				DnGUITools.SetActive(rootSearchMenu, false);

				// The gauge is recomputed every time the gauge mode is shown.
				UpdateProgressbar();
			} break;
		case ShowType.Search:
		case ShowType.OnlySearch:
			{
				DnGUITools.SetActive(rootProgressMenu, false);
				DnGUITools.SetActive(rootSearchMenu, true);
			} break;
		default:
			break;
		}
	}

	private void Awake()
	{
		FriendSearchItem.Instance = this;

		// 타잎에 따라서. 초기화가 다르게 생성된다.
		rootProgressMenu	= SundriesFunc.FindChildObject(gameObject, "InventoryGauge");
		rootSearchMenu		= SundriesFunc.FindChildObject(gameObject, "SearchMenu");

		mProgressbar		= SundriesFunc.GetComponentInChildren<UISlider>(rootProgressMenu.gameObject, "Progress Bar", false);
		mLblProgressCount	= SundriesFunc.GetComponentInChildren<UILabel>(rootProgressMenu.gameObject, "Slot Number", false);
		mLblFullText		= SundriesFunc.GetComponentInChildren<UILabel>(rootProgressMenu.gameObject, "Label_InvenFull", false);
		mSprFullImage		= SundriesFunc.GetComponentInChildren<UISlicedSprite>(rootProgressMenu.gameObject, "Item Gauge Max", false);
		mLblProgressCount.text = string.Empty;

		mInputSearch		= SundriesFunc.GetComponentInChildren<UIInput>(rootSearchMenu.gameObject, "Input", false);

		// The delete button is looked up under the gauge sub-root, not the search one.
		mbtnDel				= SundriesFunc.GetComponentInChildren<UIImageButton>(rootProgressMenu.gameObject, "Item_Del", false);
	}

	private void OnEnable()
	{
		EtMessenger<object>.AddListener("SelectFriendGridItem", OnSelectGridItem);
	}

	private void OnDisable()
	{
		EtMessenger<object>.RemoveListener("SelectFriendGridItem", OnSelectGridItem);
	}

	private void OnSelectGridItem(object selectObject)
	{
		mSelectedGridItem = selectObject;
	}

	private void Update()
	{
		// Reflects the latest selection event each frame; a null selection disables the button.
		mbtnDel.enabled = mSelectedGridItem == null ? false : true;
	}

	public void UpdateProgressbar()
	{
		int count										= Task<SocialTask>.Instance.GetTotalCount(SocialTask.SocialType.Following);
		int maxCount									= Task<SocialTask>.Instance.GetMaxSlotCount(SocialTask.SocialType.Following);

		// When both values are zero or less, the display is forced to 0/0. Because 0 equals 0, the
		// full state below is then shown.
		if (0 >= count && 0 >= maxCount)
		{
			mProgressbar.sliderValue					= 0;
			count										= 0;
			maxCount									= 0;
		}
		else
		{
			// For example, 12 of 50 gives a slider value of 0.24 and the text "12/50".
			mProgressbar.sliderValue					= (float)count / (float)maxCount;
		}

		mLblProgressCount.text							= string.Format("{0}/{1}", count, maxCount);

		mLblFullText.enabled							= false;
		mSprFullImage.enabled							= false;

		// When the count equals the maximum, such as 50/50, the numeric label is replaced by the
		// full text and sprite.
		if (count == maxCount)
		{
			mLblProgressCount.enabled					= false;
			mLblFullText.enabled						= true;
			mSprFullImage.enabled						= true;
		}
		else
		{
			mLblProgressCount.enabled					= true;
			mLblFullText.enabled						= false;
			mSprFullImage.enabled						= false;
		}
	}

	private void OnDeleteFriendItem()
	{

	}

	private void OnButtonSearch()
	{
		// Gauge switches to Search; Search and OnlySearch both switch back to Gauge.
		SetShowType(meShowType == ShowType.Gauge ? ShowType.Search : ShowType.Gauge);
	}

	private void OnButtonSearchCancel()
	{
		mInputSearch.text = string.Empty;
	}

	private void OnButtonDeleteString()
	{
		Debug.Log("OnButtonDeleteString()");

		mInputSearch.text = string.Empty;
		// Keeps the input focused after clearing it so typing can continue.
		mInputSearch.selected = true;
	}

	private void OnSubmitSearch(string inputString)
	{
		Task<SocialTask>.Instance.ClearAccountInfo(SocialTask.SocialType.Search);
		Task<SocialTask>.Instance.RequestSocialList(SocialTask.SocialType.Search, "OnUpdateSearchList", inputString, true, null);
	}
}
