namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    /// <summary>
    /// 튜토리얼 진행 결과 전달 명령
    /// </summary>
    public class SendTutorialFlag : FsmStateAction
    {
        // The tutorial that is finished (its dungeonset ID).
        public FsmInt tableID;

        public override void Reset()
        {
            tableID = 0;
        }

        public override void OnEnter()
        {
            Task<TutorialTask>.Instance.RequestTutorialAdd(tableID.Value);
            Finish();
        }
    }
}
