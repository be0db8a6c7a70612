/*
 * Shows a tutorial popup with an image and description. OpenUI fills the content and activates the
 * object. Activation runs OnEnable, which starts a fade-in of the background sprite. A click
 * starts a fade-out; when it ends, the object deactivates and onCloseUI runs.
 */
using UnityEngine;

public class TutorialUI : MonoBehaviour 
{
	public delegate void OnCloseUI();
	
	public static TutorialUI Instance = null;

	float showDelta = 0f;
	float closeDelta = 0f;
	readonly float duration = 0.3f;

	UISprite spriteBack;
	UISprite spriteImage;
	UILabel labelDesc;
	
	Color origColor;
	
	public OnCloseUI onCloseUI;
	
	void Awake()
	{
		Instance = this;
		spriteBack = SundriesFunc.GetComponentInChildren<UISprite>(gameObject,"Back");
		spriteImage = SundriesFunc.GetComponentInChildren<UISprite>(gameObject,"Image");
		labelDesc = SundriesFunc.GetComponentInChildren<UILabel>(gameObject,"Description");
		
		origColor = spriteBack.color;
	}
	
	void Start()
	{

	}

	void OnEnable()
	{
		showDelta = duration;
	}
	
	public void OpenUI(string spriteName, string description)
	{
		SundriesFunc.ChangeSpriteIcon(spriteImage, spriteName, 0f, true);
		labelDesc.text = description;
		gameObject.SetActiveRecursively(true);
	}
	
    void Update()
    {
		if(showDelta > 0f)
		{
			showDelta -= Time.deltaTime;
			if(showDelta <= 0f)
			{
				showDelta = 0f;
			}
			// The factor runs from 1 to 0 as the timer counts down, so alpha rises from 0 to the
			// original. With 0.15 of 0.3 seconds left, the factor is 0.5 and alpha is half.
			float factor = 1f / duration * showDelta;
			Color tColor = origColor;
			tColor.a = origColor.a - origColor.a * factor;
			spriteBack.color = tColor;
		}

		if(closeDelta > 0f)
		{
			closeDelta -= Time.deltaTime;
			if(closeDelta <= 0f)
			{
				closeDelta = 0f;
				gameObject.SetActiveRecursively(false);
				
				if(onCloseUI != null)
				{
					onCloseUI();
				}
			}
			float factor = 1f / duration * closeDelta;
			Color tColor = origColor;
			tColor.a = origColor.a * factor;
			spriteBack.color = tColor;
		}
    }
	
	void OnClick()
	{
		// Clicks during a running fade-out are ignored, so the countdown never restarts.
		if(closeDelta == 0f)
		{
			closeDelta = duration;
		}
	}
}
