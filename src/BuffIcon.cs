/*
 * Shows one state-effect icon. SetStateEffect stores the effect, sets its sprite and colours it
 * green for buffs and red for every other result type, while Update keeps the stack label current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuffIcon : MonoBehaviour
{
    private UILabel mStack = null;
	
    private UISprite mBack = null;
    private UIFilledSprite mBuffIcon = null;
	
    private DnStateEffect mStateEffect = null;
    private DnStateEffect.Property mProperty;
	
	void Awake()
	{
		mStack = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Stack");
		mBack = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Background");
		mBuffIcon = SundriesFunc.GetComponentInChildren<UIFilledSprite>(gameObject, "Foreground");
		
		mStack.text = string.Empty;
	}
	
	void Update()
	{
		// The stack count is shown only for effects with a positive max stack. Others keep the
		// empty text set in Awake.
		if(mProperty.maxStatck > 0)
			mStack.text = mStateEffect.stackCount.ToString();
	}
	
	public DnStateEffect GetStateEffect()
	{
		return mStateEffect;
	}
	
	public void SetStateEffect(DnStateEffect stateEffect)
	{
		// A null effect leaves the icon's previous effect and colours in place.
		if(stateEffect == null)
			return;
		
		mStateEffect = stateEffect;
		mProperty = mStateEffect.GetProperty();
		
		SundriesFunc.ChangeSpriteIcon(mBuffIcon, mStateEffect.iconName, 0.0f);
		
		if( mProperty.resultType == DnStateEffect.ResultType.Buff )
		{
			mBack.color = new Color32(130, 217, 43, 255);
			mBuffIcon.color = new Color32(54, 89, 18, 255);
		}
		else
		{
			mBack.color = new Color32(223, 73, 29, 255);
			mBuffIcon.color = new Color32( 97,  54,  43, 255);
		}
	}
}
