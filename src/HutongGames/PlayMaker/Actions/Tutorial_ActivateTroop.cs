/*
 * Forces auto battle on, then activates every troop whose tutorial_unique_id equals UniqueID,
 * enabling the AI and game object of each of its monsters. nextEvent is raised right away, and
 * troops with other IDs are left untouched.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    /// <summary>
    /// 튜토리얼 전용 몹 그룹 활성화(소환)
    /// </summary>
    public class Tutorial_ActivateTroop : FsmStateAction
    {
        public int UniqueID;
        public FsmEvent nextEvent;

		public override void OnEnter()
		{
			HUD_DungeonBattleMenuUI.Instance.SetForceActiveAutoBattle(true);
			
			List<DnTroop> listTroop = Singleton<DnRandomDungeon>.Instance.GetTroopList();

			foreach (DnTroop troop in listTroop)
			{
				if (UniqueID == troop.tutorial_unique_id)
				{
					troop.gameObject.SetActive(true);

					for (int monsterCount = 0; monsterCount < troop.listMonster.Count; ++monsterCount)
					{
						troop.listMonster[monsterCount].aiReceiver.EnableAI(true, 0f);
						troop.listMonster[monsterCount].gameObject.SetActive(true);
					}
				}
			}

			Fsm.Event(nextEvent);
		}
	}
}
