/*
 * A check box inside a draggable panel. Calls to Set made before Start are held and replayed once
 * Start has run. After that, Set shows or hides the selection sprite and, in single-select mode,
 * unchecks the other boxes that share the same rootRatioObject. It then sends the new state to
 * eventReceiver under functionName. Clicks are ignored while the box's widest and tallest widgets
 * are both outside the panel's visible area.
 */
using System.Collections.Generic;
using UnityEngine;

class DragPanelCheckBox : MonoBehaviour
{
    public Transform						rootRatioObject;
    public UISlicedSprite					selectSprite;
    public GameObject						eventReceiver;
    public bool                             duplicateSelectItem;
    public bool                             canMultiSelect;
    public bool                             canUnselect;
    public string                           functionName		= "OnSelectItem";

    /// <summary>
    /// Before Start, Set only records the requested state in bStartCheck; Start applies it.
    /// </summary>
    bool bStarted        = false;
    bool bStartCheck     = false;
    bool mChecked        = false;
    /// <summary>
    /// Index 0 holds the widget with the largest local x scale and index 1 the one with the largest
    /// y scale; both may be the same widget.
    /// </summary>
    private UIWidget[] biggistWidget = new UIWidget[2];

    public bool isChecked
    {
        get { return mChecked; }
        set { Set(value); }
    }
    
    void Start()
    {
        // 컴포넌트가 지정되지 않았다면, 부모 컴포넌트를 검색된 것으로 지정.
        if (null == rootRatioObject)
            rootRatioObject = gameObject.transform.parent;

        if ( null != selectSprite && !mChecked)
            selectSprite.gameObject.SetActiveRecursively(  false );

		if( eventReceiver == null )
			eventReceiver =gameObject;

        // 가장 큰 위젯을 검색한다.
        List<UIWidget> widgetList = SundriesFunc.GetComponentsInChildren<UIWidget>( this.gameObject );
        Vector2 biggistScale = Vector2.zero;
        foreach( UIWidget widget in widgetList )
        {
            // Inactive or disabled widgets are skipped. Only a strictly larger scale replaces the
            // current pick, so on a tie the first widget found is kept.
            if( false == widget.gameObject.active || false == widget.enabled )
                continue;

            if( widget.cachedTransform.localScale.x > biggistScale.x )
            {
                biggistWidget[0] = widget;
                biggistScale.x = widget.cachedTransform.localScale.x;
            }
            if( widget.cachedTransform.localScale.y > biggistScale.y )
            {
                biggistWidget[1] = widget;
                biggistScale.y = widget.cachedTransform.localScale.y;
            }
        }

        bStarted = true;

        // 클릭 상태를 다시 설정한다.
        if ( mChecked != bStartCheck )
            Set(bStartCheck);
    }

    void OnClick()
    {
        UIDraggablePanel char_panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

        // 체크 영역에서 벗어나 있다면 무시한다.
        if( null != biggistWidget[0] && null != biggistWidget[1] &&
            false == char_panel.panel.IsVisible(biggistWidget[0]) &&
            false == char_panel.panel.IsVisible(biggistWidget[1]) )
            return;

        if(false == mChecked)
        {//체크상태가 아닐때는 체크
            Set(!isChecked);
        }
        else if(duplicateSelectItem)
        {//체크 상태중일때 중복선택 가능시 체크
            Set(true);
        }
        else if(canMultiSelect || canUnselect)
        {//체크상태중일때 멀티 선택 모드나 체크 취소가능
            Set(!isChecked);
        }
    }

    public void Set(bool bCheck, bool sendMessage = true )
    {
        if( false == bStarted )
        {//최초실행시 대기중
            bStartCheck = bCheck;
            return;
        }

        // duplicateSelectItem bypasses this check, so repeating the same state still notifies the
        // receiver.
        if (bCheck == isChecked && false == duplicateSelectItem )
            return;

        mChecked = bCheck;

        // Checked Texutre 를 지정이 되어 있다면, Sprite 를 표시해준다.
        if ( null != selectSprite )
            selectSprite.gameObject.SetActiveRecursively( mChecked );


        // [!!WARNING] 비효율적인 코드이나, 최대개수가 프로필 최대 갯수인 3개이므로 검색 최적화 작업 안함.
        DragPanelCheckBox[] checkBoxObjects = rootRatioObject.GetComponentsInChildren<DragPanelCheckBox>(true);

        // GetComponentsInChildren with true includes inactive boxes. Each sibling's Set(false)
        // sends its own message, unless that sibling is already unchecked or has not started yet.
        if (mChecked && !canMultiSelect)
        {
            for (int i = 0, length = checkBoxObjects.Length; i < length; i++)
            {
                DragPanelCheckBox scriptComponent = checkBoxObjects[i];
                if ((scriptComponent != this) && (scriptComponent.rootRatioObject == rootRatioObject))
                {
                    scriptComponent.Set(false);                                        
                }
            }
        }


        // 부모 객체의 객체에 상태 변경을 발송한다.
        if ( eventReceiver && sendMessage )
            eventReceiver.SendMessage( functionName , mChecked , SendMessageOptions.DontRequireReceiver );
    }
}
