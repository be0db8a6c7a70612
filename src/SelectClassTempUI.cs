/*
 * Records which class skill was picked, as 10, 20 or 30 plus 1000 times the local actor's type, so
 * type 2 with OnSkill02 gives 2020. OnOK sends that id and does nothing while no skill has been
 * picked.
 */
using UnityEngine;

public class SelectClassTempUI : MonoBehaviour
{
    protected int selectSkillID;

    public static SelectClassTempUI Instance = null;

    private void OnOK()
    {
        if (this.selectSkillID == 0)
        {
            return;
        }
        DnActor.s_LocalActor.CmdAddSkill(this.selectSkillID, false, 0L);
    }

    private void OnSkill01()
    {
        this.selectSkillID = 10 + 1000 * (int)DnActor.s_LocalActor.State.actorType;
    }

    private void OnSkill02()
    {
        this.selectSkillID = 20 + 1000 * (int)DnActor.s_LocalActor.State.actorType;
    }

    private void OnSkill03()
    {
        this.selectSkillID = 30 + 1000 * (int)DnActor.s_LocalActor.State.actorType;
    }
}
