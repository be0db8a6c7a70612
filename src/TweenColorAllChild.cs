/*
 * Copies the color from the base TweenColor onto the sprites and labels collected in Start. Any
 * widget whose alpha is exactly zero is skipped, so hidden widgets stay hidden.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tween the object's color.
/// </summary>

[AddComponentMenu("NGUI/Tween/ColorAllChild")]
public class TweenColorAllChild : TweenColor 
{
	List<UISprite> mlistSprite = new List<UISprite>();
	List<UILabel> mlistLabel = new List<UILabel>();
	
	void Start()
	{
		mlistSprite = SundriesFunc.GetComponents<UISprite>(gameObject, false);
		mlistLabel = SundriesFunc.GetComponents<UILabel>(gameObject, false);
	}
	
	protected override void OnUpdate(float factor, bool isFinished)
	{
		base.OnUpdate(factor, isFinished);

		Color color = this.color;
		if(color.a == 0f)
		{
			// A zero alpha here would make every widget skip itself on later frames. Keeping alpha
			// just above zero prevents that.
			color.a = 0.01f;
		}
		
		foreach(UISprite comp in mlistSprite)
		{
			if(comp.color.a == 0f) continue;
			comp.color = color;
		}
		
		foreach(UILabel comp in mlistLabel)
		{
			if(comp.color.a == 0f) continue;
			comp.color = color;
		}
	}
	
	void OnDisable()
	{
		foreach(UISprite comp in mlistSprite)
		{
			if(comp.color.a == 0f) continue;
			comp.color = from;
		}
		
		foreach(UILabel comp in mlistLabel)
		{
			if(comp.color.a == 0f) continue;
			comp.color = from;
		}
	}
}
