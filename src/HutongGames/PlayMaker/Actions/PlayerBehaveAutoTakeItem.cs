/*
 * Walks the actor to the DnDropItem held in the FSM object variable "dropItem". It returns to MAIN
 * once the actor dies or the item is null or inactive, and fires WALK if the actor stalls.
 */
namespace HutongGames.PlayMaker.Actions
{
    using UnityEngine;

    [ActionCategory("ProjectM")]
    public class PlayerBehaveAutoTakeItem : FsmStateAction
    {
		private string actionName;

		protected DnActor _actor = null;
		protected MAAiComponent _aiReceiver = null;
		protected DnDropItem dropItem = null;

		protected Vector3 prevPos = Vector3.zero;
		protected float tracePosCheckTime = 1f;

        public PlayerBehaveAutoTakeItem()
        {
        }

        public override void Reset()
        {
            // Move action name passed to CmdMove in Action.
            this.actionName = "Walk";
        }
        public override void OnEnter()
        {
			if (null == _actor) {
				_actor = Owner.transform.parent.GetComponent<DnActor>();
				_aiReceiver = _actor.GetComponent<MAAiComponent>();
			}

			prevPos = _actor.trans.position;
			dropItem = Fsm.GetFsmObject("dropItem").Value as DnDropItem;

			Action();
        }

        public override void OnUpdate()
        {
			if( _actor.State.IsDie() || null == dropItem || !dropItem.gameObject.active ) {
				dropItem = null;
				this.Fsm.Event("MAIN");
				return;
			}

			tracePosCheckTime -= Time.deltaTime;
            if (0f < tracePosCheckTime)
            {
                return;
            }
            // Adding 1 keeps checks about one second apart even when the countdown overshoots
            // below zero.
            tracePosCheckTime++;

			// Moving less than one unit since the previous check counts as stalled: the item is
			// dropped and WALK fires.
			float distance = (prevPos - _actor.trans.position).sqrMagnitude;
            if (distance < 1f)
            {
				dropItem = null;
                this.Fsm.Event("WALK");
                return;
            }
            prevPos = _actor.trans.position;
		}

		/// <summary>
		/// OnEnter calls this before any update, so it repeats the exit test. The move targets the
		/// item's position at call time, and OnUpdate never re-issues it.
		/// </summary>
		private void Action()
        {
			if( _actor.State.IsDie() || null == dropItem || !dropItem.gameObject.active ) {
				dropItem = null;
				this.Fsm.Event("MAIN");
				return;
			}

			_actor.CmdLook(MathEx.Vec3toVec2(Vector3.Normalize(dropItem.trans.position - _actor.trans.position)).normalized, false);
			_actor.CmdMove(dropItem.trans.position, this.actionName, 0, 2f);
        }
	}
}
