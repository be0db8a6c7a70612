/*
 * Waits out two delays of showDelay seconds each and then finishes, checking the random dungeon's
 * clear-condition row between them. After the first delay, a clear table ID of 0 or less finishes
 * at once. A missing table row leaves the state in eShowDelay with delta still expired, so the
 * check repeats every frame. Otherwise the second delay starts. Leaving the state by any route
 * starts the dungeon mission and marks the random dungeon's FSM as finished.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    public class ShowMissionClearCondition : FsmStateAction
    {
        public FsmFloat showDelay; // 보스등장 후 랜박보스 클리어조건 UI 노출까지 걸리는 시간 30
        private float delta;

        private enum ShowState
        {
            eNone = 0,
            eShowDelay,
            eFinishDelay,
        }
        ShowState eState;

        public override void Reset()
        {
            showDelay = 0;
        }

        public override void OnEnter()
        {
            delta = showDelay.Value;
            eState = ShowState.eShowDelay;
        }

        public override void OnExit()
        {
            if (Task<MissionTask>.Instance != null)
            {
                Task<MissionTask>.Instance.StartMission(DnMission.eMissionType.DUNGEON);
            }
            Singleton<DnRandomDungeon>.Instance.bFSMFinished = true;
        }

        public override void OnUpdate()
        {
            delta -= UnityEngine.Time.deltaTime;
            if( delta <= 0.0f )
            {
                switch(eState)
                {
                case ShowState.eShowDelay:
                    int nTableID = Singleton<DnRandomDungeon>.Instance.ClearTableID;
                    if( nTableID <= 0 )
                    {
                        Finish();
                        return;
                    }

                    THdungeonclear pTheDungeonClear = Singleton<DnTableMng>.Instance.GetItem<THdungeonclear>( nTableID, false );
                    if( pTheDungeonClear == null )
                        return;

                    eState = ShowState.eFinishDelay;
                    // The delay is reassigned rather than added to. For example, showDelay 30
                    // gives about 60 seconds from entry to Finish when the row exists.
                    delta = showDelay.Value;
                    break;
                case ShowState.eFinishDelay:
                    Finish();
                    break;
                }
            }
        }
    }
}
