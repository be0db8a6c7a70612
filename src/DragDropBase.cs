/*
 * Turns a press followed by a rightward pointer move into dragging a copy of DragIcon under the UI
 * camera, then slides that copy back and fades it out before destroying it. Update polls the mouse
 * while pressed. Once the pointer has moved far enough right, it sets mVitality, stops the parent
 * panel from scrolling and feeds scaled deltas to Drag each frame. Drag creates the copy on its
 * first call and raises the static drag flags. Releasing calls Drop, which starts the countdown
 * that Update animates.
 */
using UnityEngine;


public class DragDropBase : MonoBehaviour
{
    public GameObject DragIcon;

    protected bool			mIsPressed;
    protected bool			mVitality;
    protected Vector3 		mStartPos;
    
    protected GameObject	mDragInst;
    protected float			mAlphaDelta  = 0;
    protected float			mDestroyDelta  = 0;
    protected UIWidget		mOrigWidget;
    protected UIWidget  	mWidget;
    
    protected Vector3       mDelta		= Vector3.zero;         // Touch position delta since the last change
    protected Vector3		mDragPos	= Vector3.zero;
    protected Vector3		mDropPos	= Vector3.zero;
    protected UIDragPanelContents mDragPanelContent = null;

    /// <summary>
    /// Static, so it is shared by every instance: set when a copy is created, cleared by Drop and
    /// OnDisable.
    /// </summary>
    public static bool doDragging = false;


    protected virtual void Start()
	{
		// 아이콘을 구한다.
		mOrigWidget = SundriesFunc.GetComponent<UIWidget>( DragIcon );
		mDragPanelContent = SundriesFunc.GetComponent<UIDragPanelContents>( this.gameObject );
	}
	
	void OnDestroy()
	{
		if( mDragInst )
		{
			Destroy( mDragInst );
		}
	}
	
	/// <summary>
	/// Clearing the shared flag here keeps a disabled item from leaving doDragging stuck at true.
	/// </summary>
	void OnDisable()
	{
	    doDragging = false;
		if( mDragInst )
		{
			Destroy( mDragInst );
		}
	}
	
    public virtual void Drag(Vector2 delta)
    {
		// 드래그 아이콘 생성.
		if( mDragInst == null )
		{
			mDragInst = SundriesFunc.Instantiate( DragIcon );
	       	mWidget = SundriesFunc.GetComponent<UIWidget>(mDragInst);
			mDragInst.transform.position = DragIcon.transform.position;
			mDragInst.transform.localScale = Vector3.one;

			// dungeon 에서 drag 할때도 카메라는 uicamera, z 좌표는 -2.0 으로 맞춘다.
			mDragInst.transform.parent = MonoSingleton<UIManager>.instance.UICamera.transform;
			mDragInst.transform.position = MonoSingleton<UIManager>.instance.UICamera.ScreenToWorldPoint( Input.mousePosition ) + Vector3.forward * (-2.0f);

			mDragInst.transform.localScale = DragIcon.transform.localScale;
			// Alpha 1 with destroy 0 makes Update fade the copy in, from colour times 0 up to the
			// full original colour.
			mAlphaDelta  = 1.0f;
			mDestroyDelta = 0;
            mDragPos = mDragInst.transform.localPosition;

            DragStart();
            doDragging = true;
            DnTouchMoveControl.forceIgnoreDragging = true;
		}
        
		mDragInst.transform.localPosition += (Vector3)delta;
    }
	
	public virtual void Drop()
	{
	    doDragging = false;
		DestroyDragItem();
	}

    public virtual void DragStart()
    {
    }


    /// <summary>
    /// Both paths set the destroy countdown and keep any unfinished alpha, otherwise restarting it
    /// at 1. The immediate path sets mDragPos to the last stored mDropPos, so the copy stays put
    /// while it fades. The other path stores the current local position as mDropPos, so the copy
    /// slides back toward where it was created.
    /// </summary>
    protected void DestroyDragItem( bool bDestroyImmidate = false )
    {
    	if( bDestroyImmidate )
    	{
    		mDestroyDelta = 1.0f;
    		mAlphaDelta = mAlphaDelta>0 ? mAlphaDelta : 1.0f;

            mDragPos = mDropPos;			
    		return;
    	}

        mDestroyDelta = 1.0f;
        mAlphaDelta = mAlphaDelta > 0 ? mAlphaDelta : 1.0f;

        mDropPos = null != mDragInst ? mDragInst.transform.localPosition : Vector3.zero;
    }

    /// <summary>
    /// On press, mStartPos is recorded only while it is still zero. On release, a drag in progress
    /// is dropped and the start position is reset.
    /// </summary>
    protected virtual void OnPress(bool isPressed)
	{
	    mIsPressed = isPressed;
		Collider col = collider;

		if( col != null )
		{	
		}

		if( !mIsPressed )
		{
		    if ( mVitality )
		    {
		        Drop();
		    }
            mStartPos = Vector3.zero;
		}
		else if ( mStartPos == Vector3.zero )
		{
            mStartPos = Input.mousePosition;
		}
		
		// 이벤트 처리 시작
		if( !isPressed )	
        {
    		// Re-enables the panel scrolling that Update turned off when the drag began.
    		mVitality = false;

			if( null != mDragPanelContent )
			{
				mDragPanelContent.enabled = true;
			}
	    }
	}
	
    /// <summary>
    /// A click without a drag clears both flags, so Update stops polling the pointer.
    /// </summary>
    protected virtual void OnClick()
    {
        mIsPressed = false;
        mVitality = false;
    }


    protected virtual void Update()
    {
        if ( mIsPressed )
        {
            if( !mVitality )
            {
                Vector3 vPos = Input.mousePosition;

                // Only rightward movement counts. On a 1280-wide screen the pointer must move more
                // than 89.6 px right of mStartPos; leftward or vertical movement never starts a
                // drag.
                if( vPos.x - mStartPos.x > Screen.width * 0.07f )
                {
                    mVitality = true;

                    // mDelta holds the previous pointer position, so the first Drag delta is
                    // measured from this threshold point.
                    mDelta = vPos;

                	UIDragPanelContents dragPanelContents = SundriesFunc.GetComponent<UIDragPanelContents>(gameObject);
                	if( dragPanelContents != null )
                    {
						dragPanelContents.enabled = false;
               			dragPanelContents.draggablePanel.RestrictWithinBounds( false );
					}
                }
            }
            
            if( mVitality )
            {
            	// The pixel delta is scaled by width over height: on a 1280x720 screen, a 10 px
            	// move adds about 17.8 to the local position.
            	Drag((Vector2)((Input.mousePosition - mDelta) * (float)Screen.width / (float)Screen.height));
            	mDelta = Input.mousePosition;
			}
        }

		if( mAlphaDelta > 0.0f )
		{
			// At 3 per second, a fade from 1 to 0 takes about a third of a second.
			mAlphaDelta -= Time.deltaTime * 3.0f;

			if( mAlphaDelta < 0.0f )		mAlphaDelta = 0.0f;

    		if( mWidget )
    		{				
                // Destroy Effect
                if (mDestroyDelta == 0.0f)
                {
                    mWidget.color = mOrigWidget.color * (1.0f - mAlphaDelta);
                }
                else
                {
                    mWidget.color = mOrigWidget.color * mAlphaDelta;
                }
            }
		}

        if( null != mDragInst && mDestroyDelta > 0.0f )
        {
            mDestroyDelta -= Time.deltaTime*3.0f;

            // t runs from 1 to 0, so the copy moves from mDropPos back to mDragPos.
            mDragInst.transform.localPosition = Vector3.Lerp( mDragPos , mDropPos , mDestroyDelta );
            if( mDestroyDelta < 0.0f )
            {
                mDestroyDelta = 0;

                Destroy( mDragInst );
                // Nulling the reference lets the next Drag create a fresh copy.
                mDragInst = null;
            }
        }		
    }
}
