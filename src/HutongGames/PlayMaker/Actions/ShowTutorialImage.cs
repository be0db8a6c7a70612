/*
 * On entry, hands itself to the tutorial image UI, giving it access to the public atlas, image,
 * button and description fields. On exit, the UI is closed only when close is set and the UI
 * instance exists; the action never calls Finish.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    public class ShowTutorialImage : FsmStateAction
    {
		public FsmString atlasName;
		public FsmString[] backgroundImage = new FsmString[0];
		public FsmString[] foregroundImage = new FsmString[0];
		public FsmBool[] buttonShow = new FsmBool[0];
		public FsmInt[] descID = new FsmInt[0];
		
		public FsmBool close;

        public override void Reset()
        {
            atlasName = string.Empty;
            close = false;
        }

        public override void OnEnter()
        {
            TutorialImageUI.Instance.Open(this);
        }

		public override void OnExit()
		{
			if (close.Value && TutorialImageUI.Instance)
				TutorialImageUI.Instance.Close();
		}
	}
}
