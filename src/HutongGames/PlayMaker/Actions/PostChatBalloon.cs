/*
 * Shows a chat balloon above an actor and finishes at once. An actorID of 0 picks the local
 * player; any other value is looked up by unique ID. chatID selects the text from the string
 * table, and chatTime and chatColor set the balloon's lifetime and color.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    /// <summary>
    /// 말풍선 UI 띄우는 함수
    /// </summary>
    public class PostChatBalloon : FsmStateAction
    {
        public FsmInt actorID;
        public FsmInt chatID;
        public FsmFloat chatTime;
        public FsmColor chatColor;

        public override void Reset()
        {
            actorID = 0;
            chatID = 0;
            chatTime = 0;
            chatColor = Color.clear;
        }

        public override void OnEnter()
        {
            DnActor actor;
            
            if (actorID.Value == 0)
            {
                actor = DnActor.s_LocalActor;
            }
            else
            {
                actor = CSmartList< DnActor >.FindFromUniqueID(actorID.Value);
            }
            
            ChatBalloonUI.ShowMessage(actor.gameObject, Vector3.up, chatTime.Value, Singleton<UIStringMng>.Instance.GetString(chatID.Value), chatColor.Value, 0, false, null);
            Finish();
        }
    }
}
