/*
 * Sends the message name through Unity's SendMessage to each named UI object. Empty names and
 * names UIMng cannot find are skipped. DontRequireReceiver keeps objects without a matching method
 * from raising an error, and the action never finishes by itself.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    public class SendMessageUI : FsmStateAction
    {
        public FsmString[] uiNames = new FsmString[0];
        public FsmString message ;

        public override void Reset()
        {
            message = string.Empty;
        }

        public override void OnEnter()
        {
            for (int i = 0; i < uiNames.Length; ++i)
            {
                if (string.IsNullOrEmpty(uiNames[i].Value))
                    continue;

                GameObject rv = Singleton<UIMng>.Instance.FindUI(uiNames[i].Value);
                if (rv == null)
                    continue;
                
                rv.SendMessage(message.Value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
