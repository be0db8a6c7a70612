/*
 * Walks the actor to a walkable spot near the gate that DnRandomDungeon reports as closest, then
 * on to that gate. OnEnter picks the spot and starts the walk, or falls back to MAIN when no spot
 * is found or a skill is in use. OnUpdate switches to the gate once the spot is reached, and fires
 * WALK when a periodic check finds the actor stuck.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategory("ProjectM")]
    public class PlayerBehaveAutoDungeonClear : FsmStateAction
    {
		protected DnActor _actor = null;

		protected Vector3 clearPos = Vector3.zero;
		protected Vector3 gatePos = Vector3.zero;

		protected Vector3 prevPos;
		protected float tracePosCheckTime = 1f;

        public PlayerBehaveAutoDungeonClear()
        {
        }

        public override void OnEnter()
        {
			if (null == _actor) {
				_actor = Owner.transform.parent.GetComponent<DnActor>();
			}

			gatePos = Singleton<DnRandomDungeon>.Instance.GetCloseGatePosition();

			bool success = false;
			// Up to ten tries. The integer Random.Range excludes its upper bound, so each offset
			// is a whole number from -3 to 2. A spot is kept only where DnHeightDivision reports
			// attribute 0.
			for(int current_loop = 0; current_loop < 10 ; ++current_loop) {
				clearPos = gatePos;
				clearPos.x += Random.Range(-3, 3);
				clearPos.z += Random.Range(-3, 3);
				
				if( 0 != DnHeightDivision.Instance.GetAttribute(clearPos) ) continue;

				success = true;
				break;
			}

			if( false == success ) {
				this.Fsm.Event("MAIN");
				return;
			}

			if (_actor.SkillUser.IsUsingSkill()) {
                this.Fsm.Event("MAIN");
                return;
            }

			prevPos = _actor.trans.position;

			_actor.CmdLook(MathEx.Vec3toVec2(Vector3.Normalize(clearPos - _actor.trans.position)).normalized, false);
			_actor.CmdMove(clearPos, "Walk", 0, 2f);
        }

        public override void OnUpdate()
        {
			float distance = (clearPos - _actor.trans.position).sqrMagnitude;
			// sqrMagnitude under 1 means the actor is within one unit of the spot.
			if (1f > distance) {
				_actor.CmdLook(MathEx.Vec3toVec2(Vector3.Normalize(gatePos - _actor.trans.position)).normalized, false);
				_actor.CmdMove(gatePos, "Walk", 0, 2f);
				Finish();
			}

			tracePosCheckTime -= Time.deltaTime;
            if (0f < tracePosCheckTime)
            {
                return;
            }
            // Adding 1 instead of resetting keeps a one-second cadence: a countdown ending at
            // -0.02 restarts at 0.98. The counter is not reset in OnEnter, so it carries across
            // visits to this state.
            tracePosCheckTime++;

            if (_actor.SkillUser.IsUsingSkill()) {
                this.Fsm.Event("MAIN");
                return;
            }

			distance = (prevPos - _actor.trans.position).sqrMagnitude;
            if (distance < 1f)
            {
                this.Fsm.Event("WALK");
                return;
            }
            prevPos = _actor.trans.position;
		}
	}
}
