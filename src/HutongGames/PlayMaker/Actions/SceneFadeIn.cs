/*
 * Starts a level fade-in with the configured time and color, then raises loadedEvent and finishes
 * right after starting the fade.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    public class SceneFadeIn : FsmStateAction
    {
        public FsmEvent loadedEvent;

        public FsmFloat fadeInTime;

        public FsmColor fadeColor;

        public override void Reset()
        {
            loadedEvent = null;
            fadeInTime = 1;
            fadeColor = Color.black;
        }
        public override void OnEnter()
        {
            AutoFadeLevel.LevelFadeIn(fadeInTime.Value, fadeColor.Value);
            Log("LOAD COMPLETE");
            Fsm.Event(loadedEvent);
            Finish();
        }
    }
}
