namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    /// <summary>
    /// 튜토리얼 진행 결과 전달 명령
    /// </summary>
    public class SendTutorialFlag : FsmStateAction
    {
    }
}
