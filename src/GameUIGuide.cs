using UnityEngine;

/// <summary>
/// The lobby's guide marks: how many new things wait behind each menu button (the counts, which
/// the tasks that learn of them keep up), whether a button should call for attention (the
/// flags), and the colour pulse that does it (SetTweenFlag).
/// </summary>
public static class GameUIGuide
{
	// Completed missions not yet rewarded (AchievementTask).
	public static int sMissionCount = 0;
	// Monster collection rewards that may be taken.
	public static int sMonsterCollectCount = 0;
	// Items new in the inventory.
	public static int sNewInvenItemCount = 0;
	// Skills that may be learned or levelled.
	public static int sNewSkillCount = 0;
	// Crafts that may be made.
	public static int sNewWorkshopCount = 0;
	// Unread posts (PostTask).
	public static int sPostCount = 0;

	public static bool GetCharInfoFlag()
	{
		return sNewInvenItemCount > 0;
	}

	public static bool GetMissionFlag()
	{
		return sMissionCount > 0;
	}

	public static bool GetMonsterCollectFlag()
	{
		return sMonsterCollectCount > 0;
	}

	public static bool GetSkillFlag()
	{
		return sNewSkillCount > 0;
	}

	public static bool GetPostFlag()
	{
		return sPostCount > 0;
	}

	/// <summary>
	/// The dungeon button calls while the keys are full, so that no key is wasted while they
	/// would refill.
	/// </summary>
	public static bool GetMakeRoomFlag()
	{
		if( Task<TimeCountTask>.Instance == null )
			return false;

		TimeCountTask kTask = Task<TimeCountTask>.Instance;
		return kTask.GetMaxCount( eTIME_COUNT.KEY ) > 0 && kTask.IsFullCount( eTIME_COUNT.KEY );
	}

	/// <summary>
	/// Starts the button's colour pulse (nPulse pulses a second, back and forth) or stops it and
	/// puts the colour back.
	/// </summary>
	public static void SetTweenFlag( UITweener tween, bool bFlag, int nPulse = 1 )
	{
		if( tween == null )
			return;

		if( bFlag )
		{
			tween.style = UITweener.Style.PingPong;
			tween.duration = 1f / Mathf.Max( 1, nPulse );
			tween.Reset();
			tween.enabled = true;
			tween.Play( true );
		}
		else
		{
			tween.enabled = false;
			tween.Sample( 0f, true );
		}
	}
}
