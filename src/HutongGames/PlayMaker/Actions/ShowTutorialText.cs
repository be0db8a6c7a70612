/*
 * Opens the tutorial text box with a description from the string table, an optional blackout and a
 * fade time. A time of exactly 0 finishes immediately; otherwise the action finishes when the text
 * UI calls OnClose.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    public class ShowTutorialText : FsmStateAction
    {
        // The id of the description.
        public FsmInt descID;
        // The fade time.
        public FsmFloat descTime;
        public FsmBool useBlackOut;

        public override void Reset()
        {
            descID = 0;
			descTime = 0.0f;
			useBlackOut = false;
        }

		public override void OnEnter()
		{
			TutorialTextUI.Instance.Open(Singleton<UIStringMng>.Instance.GetString(descID.Value), useBlackOut.Value, descTime.Value, OnClose);
			
			if (descTime.Value == 0.0f)
				Finish();
		}

		private void OnClose()
		{
			Finish();
		}
	}
}
