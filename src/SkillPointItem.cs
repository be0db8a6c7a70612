/*
 * Defers opening the level-up window: OnOpenLevelUpUI only sets a flag, and the next Update clears
 * it and calls SkillLevelUpUI.Instance.Open once.
 */
using UnityEngine;

public class SkillPointItem : MonoBehaviour
{
    bool openLevelUp;

    private void OnOpenLevelUpUI()
    {
        openLevelUp = true;
    }

    void Update()
    {
        if (openLevelUp)
        {
            openLevelUp = false;
            SkillLevelUpUI.Instance.Open();
        }
    }
		
	void LateUpdate ()
    {
        DnPlayerState player_state = DnActor.s_LocalActor.State as DnPlayerState;
        if (player_state)
        {
            UILabel skill_point = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label");
            if (skill_point)
            {
            }
        }
    }
}
