/*
 * Holds one skill's display and upgrade data for a skill tree or skill icon: level, costs,
 * requirement flags, icon and text. The fields are public and are filled in from outside, and the
 * copy constructor makes an independent snapshot of all of them.
 */
using UnityEngine;

//技能树/技能图标显示条件
public class SkillCondition {
	public int	skillID;				//技能ID
	public int	skillType;				//技能类型
	public int 	curSkillLevel;			//技能当前等级
	public int	nextSkillLevel;			//技能下级等级
	public int	needGold;				//升级技能所需材料,金币
	public int	needItemID;				//升级技能所需材料,技能书
	public int	needItemAmount;			//升级技能所需材料,技能书数量
	public int	limitLevel;				//所需等级
	public bool	isLearnSkill;			//是否学习技能
	public bool	isEquipSkill;			//是否装备技能
	public bool	canLearnSkill;			//是否达到升级要求
	public bool	isMaster;				//是否精通
	public bool	enoughGold;
	public bool	enoughSkillStone;
	public bool	isLevelCondition;
	public bool isLearnPrecedeSkill;	//是否学习前置技能
	public string spriteName;			//技能图标名
	public string skillName;			//技能名
	public string skillDes;				//技能描述
	
	/// <summary>
	/// Leaves the ints at 0, the bools false and the strings null until a caller assigns them.
	/// </summary>
	public SkillCondition()
	{
	}
	/// <summary>
	/// Copies all nineteen fields one by one, so later changes to either object do not affect the
	/// other. The strings are shared references, which is harmless because strings are immutable. A
	/// null condition throws NullReferenceException.
	/// </summary>
	public SkillCondition(SkillCondition condition)
	{
		skillID				= condition.skillID			; 
		skillType			= condition.skillType			; 
		curSkillLevel		= condition.curSkillLevel		; 
		nextSkillLevel		= condition.nextSkillLevel	;
		needGold			= condition.needGold			; 
		needItemID			= condition.needItemID		; 
		needItemAmount		= condition.needItemAmount	; 
		limitLevel			= condition.limitLevel		; 
		isLearnSkill		= condition.isLearnSkill		; 
		isEquipSkill		= condition.isEquipSkill		; 
		canLearnSkill		= condition.canLearnSkill		; 
		isMaster			= condition.isMaster			; 
		enoughGold			= condition.enoughGold		;
		enoughSkillStone	= condition.enoughSkillStone	;
		isLevelCondition	= condition.isLevelCondition	;
		isLearnPrecedeSkill	= condition.isLearnPrecedeSkill	;
		spriteName			= condition.spriteName		; 
		skillName			= condition.skillName			;
 		skillDes			= condition.skillDes			;
	}
	
}
