/*
 * Fills one draggable list entry from a dungeon table row: name, entry requirement when the stage
 * can't be entered yet, key cost and background picture. The labels and sprite are found by child
 * name in Awake, so SetNestInfo must run after Awake.
 */
using UnityEngine;
using System;

public class UIDungeonListNode : UIDragPanelContents
{
	protected THdungeonset DeungeonInfo;
	protected UILabel BossName;
	protected UILabel DungeonName;
	protected UILabel LimitLabel;
	protected UILabel CostValue;
	protected UISprite BackgroundPic;
	
	protected string strBossName;
	
	protected override void Awake()
	{
		base.Awake();
		
		BossName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Nest_DragonName", true);
		DungeonName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Nest_DungeonName", true);
		LimitLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Nest_LimitLabel", true);
		CostValue = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Nest_NestValue", true);
		BackgroundPic = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Nest_Pic", true);
	}
	
	public virtual void SetNestInfo(THdungeonset tableInfo)
	{
		if (tableInfo == null)
			return;
		
		DeungeonInfo = tableInfo;
		
		string[] MonsterArray = DeungeonInfo._MonsterID.Split(';');
		// Only the first ID of the semicolon-separated monster list is used. A non-numeric entry
		// makes Convert.ToInt32 throw.
		int MonsterID = Convert.ToInt32(MonsterArray[0]);
		THmonster BossInfo = Singleton<DnTableMng>.Instance.GetItem<THmonster>(MonsterID);
		
		if (BossInfo == null)
		{
			Debug.LogError("Can't find MonsterId : " + MonsterID);
			// Returning here leaves every label as it was, because none is written before this
			// point.
			return;
		}
		
		strBossName = Singleton<UIStringMng>.Instance.GetString(BossInfo._Name);
		
		// 던전이름 
		string ParamString = Singleton<UIStringMng>.Instance.GetString(DeungeonInfo._Name);
		DungeonName.text = string.Format(Singleton<UIStringMng>.Instance.GetString(9248), ParamString);
		
		// 조건부 표시
		bool CanEnter = Task<DungeonTask>.Instance.CanEnterStage(DeungeonInfo.TableID);
		if (CanEnter)
		{
			LimitLabel.enabled = false;
		}
		else
		{
			LimitLabel.enabled = true;
			
			THdungeonset keyStage = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(DeungeonInfo._EnterClearID);
			string keyStageString = Singleton<UIStringMng>.Instance.GetString(keyStage._Name);
			string[] stageWords = keyStageString.Split(' ');
			// The requirement text uses the second space-separated word of the required stage's
			// name. A one-word name leaves the label text unchanged. The [ff0000]...[-] markup
			// colors the text red.
			if (stageWords.Length > 1)
			{
				LimitLabel.text = string.Format("[ff0000]{0}[-]", Singleton<UIStringMng>.Instance.GetStringFormat(10173, stageWords[1]));
			}
		}
		
		// 입장비용
		int KeyCount = DeungeonInfo._KeyCount;
		CostValue.text = string.Format(Singleton<UIStringMng>.Instance.GetString(9249), KeyCount);
		
		// 배경이미지
		BackgroundPic.spriteName = DeungeonInfo._Image;
	}
}
