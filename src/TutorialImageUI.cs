/*
 * Lazily loaded UI showing a horizontal, draggable strip of tutorial pages. Open clears the grid
 * and adds one TutorialImageItem for each background image. After a two-second delay, Update
 * scrolls the strip left every frame until the content's right edge reaches the clip area's right
 * edge. The first touch stops that auto-scroll until the next Open, and each touch steps the strip
 * through a drag and a recenter. Close empties the grid and sets the UI manager's height back to
 * 640.
 */
using UnityEngine;

public class TutorialImageUI : MonoBehaviour
{
    static TutorialImageUI m_Instance = null;
    public static string _MY_NAME = "TutorialImageUI";
    public static bool _IS_INSTANCED { get { return m_Instance != null; } }

    public static TutorialImageUI Instance
    {
        get
        {
            // m_Instance is assigned only in Awake, so this returns null unless that load ran
            // Awake.
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);

            return m_Instance;
        }
    }


    UIGrid mGrid = null;

    UIDraggablePanel mDragPanel = null;

    bool mPressed = false;

    GameObject mTutorialImageItemObj = null;

    float startDelayTime = 2.0f;

    void Awake()
    {
        m_Instance = this;

        mTutorialImageItemObj = Singleton<EtResMng>.Instance.Load<GameObject>("UI/TutorialImageItem");

        mGrid = SundriesFunc.GetComponentInChildren<UIGrid>(gameObject, "UIGrid", false);
        mDragPanel = SundriesFunc.GetComponentInChildren<UIDraggablePanel>(gameObject, "Panel", false);

        // Grid cells take the item prefab's collider size, so each page fills exactly one cell.
        BoxCollider col = SundriesFunc.GetComponent<BoxCollider>(mTutorialImageItemObj);

        mGrid.cellWidth = col.size.x;
        mGrid.cellHeight = col.size.y;
    }

    void OnDisable()
    {       
    }

    void OnTouchImage()
    {
        if (!mPressed)
        {
            mPressed = true;
        }

        // clipRange x is the clip centre and z its width, so x + z/2 is the right edge; a centre
        // of 0 and a width of 960 give 480. Both sides are truncated to int before they are
        // compared.
        if ((int)mDragPanel.bounds.max.x <= (int)(mDragPanel.panel.clipRange.x + mDragPanel.panel.clipRange.z / 2f))
        {
            return;
        }

        SpringPanel spring = mDragPanel.GetComponent<SpringPanel>();
        // While a SpringPanel is still moving, the touch is ignored.
        if (spring.enabled)
        {
            return;
        }

        // Drags the content one unit left, then has UICenterOnChild snap to the child nearest the
        // new position.
        mDragPanel.Drag(new Vector3(-1, 0, 0), new Vector3(0, 0, 0));
        mGrid.GetComponent<UICenterOnChild>().Recenter();
    }

    void Update()
    {
        // Height is scaled so that the screen width maps to 960 units. For example, 1280x720 gives
        // 720 / (1280 / 960) = 540.
        Singleton<UIMng>.Instance.ManualHeight = (int)(Screen.height / (Screen.width / 960f));

        if (mPressed)
        {
            return;
        }

        if (startDelayTime > 0.0f)
        {
            startDelayTime -= Time.deltaTime;
            return;
        }

        if (mDragPanel.bounds.max.x <= (mDragPanel.panel.clipRange.x + mDragPanel.panel.clipRange.z / 2f))
        {
            return;
        }

        // Moves by three times the panel's x scale on each frame, with no Time.deltaTime factor,
        // so the speed follows the frame rate.
        mDragPanel.MoveRelative(new Vector3(-mDragPanel.scale.x * 3f, 0, 0));
    }

    public void Open(HutongGames.PlayMaker.Actions.ShowTutorialImage showTutorialImage)
    {
        DnGUITools.SetActive(gameObject, true);

        mDragPanel.dragEffect = UIDraggablePanel.DragEffect.Momentum;

        // Stays disabled while auto-scrolling; OnTouchImage calls Recenter on it directly.
        mGrid.GetComponent<UICenterOnChild>().enabled = false;
        DnGUITools.ClearChildren(mGrid.gameObject);

        for (int i = 0; i < showTutorialImage.backgroundImage.Length; i++)
        {
            // An optional array is indexed only when it is at least as long as backgroundImage.
            // Otherwise every page gets no foreground, a hidden button and no description.
            AddItem(showTutorialImage.atlasName.Value,
                showTutorialImage.backgroundImage[i].Value, 
                showTutorialImage.foregroundImage.Length >= showTutorialImage.backgroundImage.Length ? showTutorialImage.foregroundImage[i].Value : string.Empty,
                showTutorialImage.buttonShow.Length >= showTutorialImage.backgroundImage.Length ? showTutorialImage.buttonShow[i].Value : false,
                showTutorialImage.descID.Length >= showTutorialImage.backgroundImage.Length ? showTutorialImage.descID[i].Value : 0);
        }

        // Resetting these makes each Open restart the delay and the auto-scroll.
        startDelayTime = 2f;
        mPressed = false;
    }

    public void Close()
    {
		Singleton<UIMng>.Instance.ManualHeight = 640;

        DnGUITools.ClearChildren(mGrid.gameObject);

        DnGUITools.SetActive(gameObject, false);
    }

    public void AddItem(string atlasName, string backImage, string foreImage, bool buttonShow, int desc)
    {       
        GameObject itemObj = DnGUITools.AddChildItem(mGrid.gameObject, mTutorialImageItemObj);
        if (itemObj)
        {
            TutorialImageItem imageItem = SundriesFunc.GetComponent<TutorialImageItem>(itemObj);
            if (imageItem)
            {
                imageItem.SetItem(atlasName, backImage, foreImage, buttonShow, desc);
            }
        }

        // The grid is re-laid out and the scroll reset after each added item.
        mGrid.Reposition();
        mDragPanel.ResetPosition();
    }

    public void ShowButton()
    {
    }

    public void HideButton()
    {
    }
}
