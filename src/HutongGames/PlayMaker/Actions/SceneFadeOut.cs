/*
 * Fades out and loads another level, optionally keeping the owner's root object across the load.
 * In synchronous mode, loadedEvent and Finish follow the fade-out call directly. In async mode,
 * OnEnter returns early and OnUpdate polls the shared asyncOperation, raising loadedEvent and
 * finishing once it reports done.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    public class SceneFadeOut : FsmStateAction
    {
        public FsmString levelName;

        public bool additive;

        public bool async;
        public FsmEvent loadedEvent;
        public FsmBool dontDestroyOnLoad ;
        public FsmFloat fadeOutTime ;
        public FsmColor fadeColor ;

        public override void Reset()
        {
            levelName = string.Empty;
            additive = false;
            async = false;
            loadedEvent = null;
            dontDestroyOnLoad = (FsmBool) false;
            fadeOutTime = 1;
            fadeColor = Color.black ;
        }

        public override void OnEnter()
        {
            // DontDestroyOnLoad is applied to the whole root, so this object and everything under
            // it survive the level change.
            if (dontDestroyOnLoad.Value)
            {
                Transform mt = Owner.transform.root;
                Object.DontDestroyOnLoad(mt.gameObject);
            }

            if (async)
            {
                AutoFadeLevel.LevelAsyncFadeOut(levelName.Value, additive, fadeOutTime.Value, fadeColor.Value);
                return;
            }

            AutoFadeLevel.LevelFadeOut(levelName.Value, additive, fadeOutTime.Value, fadeColor.Value);
            Log("LOAD COMPLETE");
            Fsm.Event(loadedEvent);

            Finish();
        }

        public override void OnUpdate()
        {
            if (AutoFadeLevel.asyncOperation != null && AutoFadeLevel.asyncOperation.isDone)
            {
                Log("LOAD COMPLETE");
                Fsm.Event(loadedEvent);

                Finish();
            }
        }
    }
}
