/// <summary>
/// Skill ID, levels and probability; built from "SkillProperty".
/// </summary>
public class SkillPropertySignal : ISignalStructure
{
	public int SkillID;
	public int SkillLevel;
	public int ToSkillLevel;
    public int SkillProb; // 스킬 발현확률. 기절과 설탕 방해는 100프로, 기사의 공격력 이펙트를 받지않는 예측 등에 사용
}
