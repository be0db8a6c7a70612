/*
 * Opens the tutorial panel with an image and a description from the string table, and raises
 * nextEvent when the panel closes. OnClose unsubscribes itself first, so each entry reacts to at
 * most one close.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    public class ShowTutorialUI : FsmStateAction
    {
        public FsmString imageName;
        public FsmInt descID;
        public FsmEvent nextEvent;

        public override void Reset()
        {
            imageName = string.Empty;
            descID = 0;
            nextEvent = null;
        }

        public override void OnEnter()
        {
            TutorialUI.Instance.OpenUI(imageName.Value, Singleton<UIStringMng>.Instance.GetString(descID.Value));
            TutorialUI.Instance.onCloseUI += OnClose;
        }

        void OnClose()
        {
            TutorialUI.Instance.onCloseUI -= OnClose;
            Fsm.Event(nextEvent);
        }
    }
}
