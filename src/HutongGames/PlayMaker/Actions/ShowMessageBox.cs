/*
 * Shows an OK/Cancel message box with its title and text taken from the string table, and routes
 * the answer into the state machine. OK sets the FSM bool tutorialPass to false and raises
 * okEvent; any other answer sets it to true and raises cancelEvent. The bool is only written when
 * the FSM defines it.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    public class ShowMessageBox : FsmStateAction
    {
        public FsmInt titleID;
        // The id of the message to show.
        public FsmInt messageID;

        public FsmEvent okEvent;
        public FsmEvent cancelEvent;

        public override void Reset()
        {
            titleID = 0;
            messageID = 0;
            okEvent = null;
            cancelEvent = null;
        }

        // Code that runs on entering the state.
        public override void OnEnter()
        {
            MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(titleID.Value), Singleton<UIStringMng>.Instance.GetString(messageID.Value), MessageBoxUI.MessageBoxType.OK_CANCEL, OnMessageBoxResult);
        }
        
        /// <summary>
        /// Runs from the message box callback, so the transition happens whenever the player
        /// answers rather than during OnEnter.
        /// </summary>
        private void OnMessageBoxResult(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
        {
            if( eReturnType == MessageBoxUI.MessageBoxReturnType.OK )
            {
                FsmBool tutorialPass = Fsm.GetFsmBool("tutorialPass");
                if (tutorialPass != null) tutorialPass.Value = false;
                Fsm.Event(okEvent);
            }
            else
            {
                FsmBool tutorialPass = Fsm.GetFsmBool("tutorialPass");
                if (tutorialPass != null) tutorialPass.Value = true;
                Fsm.Event(cancelEvent);
            }
        }
    }
}
