/*
 * Holds seven int fields that start at 0; _SkillLevel00 to _SkillLevel03 are four separate slots.
 */
using System;

[Serializable]
public class THplayerskilllearn : ITableHeader {
	public int _Class = 0;
	public int _Level = 0;
	public int _SkillID = 0;
	public int _SkillLevel00 = 0;
	public int _SkillLevel01 = 0;
	public int _SkillLevel02 = 0;
	public int _SkillLevel03 = 0;
}
