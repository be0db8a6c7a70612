using UnityEngine;

/// <summary>
/// A reward of a stage's clear rank on the renewed screens. Over the reward of the older slot it
/// has a blind, which covers a reward that an earlier run already gave, and its complete mark is
/// shown when the caller says so rather than at once.
/// </summary>
public class MissionRewardItemInStageInfoUIRE : MissionRewardItemInStageInfoUI
{
	// Covers the reward while it was given before.
	public GameObject blind_Image;

	/// <summary>
	/// getIsPrevGet: an earlier run already gave this reward.
	/// </summary>
	public void Init( int getDungeonSetTableID, int getMissionIndex, bool getIsClear, bool getIsPrevGet )
	{
		Init( getDungeonSetTableID, getMissionIndex, getIsClear );

		if( blind_Image != null )
			blind_Image.SetActive( getIsPrevGet );
	}

	/// <summary>
	/// Shows the reward, with its complete mark on or off.
	/// </summary>
	public void DIsp( bool bShowComplete )
	{
		DIsp();
		SetCompleteIcon( bShowComplete );
	}

	public void SetCompleteIcon( bool bComplete )
	{
		if( completeSprite != null )
			completeSprite.enabled = bComplete;
	}
}
