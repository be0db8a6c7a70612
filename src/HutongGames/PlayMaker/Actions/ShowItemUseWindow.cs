/*
 * Opens the item-use window only if the player's inventory holds any plant items, and finishes
 * when that window closes. With no plants it finishes at once; without a player task it returns
 * without finishing.
 */
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    public class ShowItemUseWindow : FsmStateAction
    {
        public FsmFloat showDelta;

        public override void Reset()
        {
            showDelta = 10.0f;
        }

        public override void OnEnter()
        {
            PlayerTask lkPlayer = Singleton<TaskManager>.Instance.GetTask<PlayerTask>();
            if (lkPlayer == null)
                return;

            List< DnItem > lkPlants = lkPlayer.Inventory.GetList().FindAll(delegate(DnItem kItem)
                {
                    return DnItem.ItemType._Plant == kItem.m_ItemType;
                } );

            if (0 < lkPlants.Count)
            {
                DungeonStartItemUseUI.Instance.OpenUI(showDelta.Value);
                // OnClose removes this handler again, so repeated entries do not stack
                // subscriptions.
                DungeonStartItemUseUI.Instance.onCloseUI += OnClose;
            }
            else Finish();

            return;
        }

        void OnClose()
        {
            DungeonStartItemUseUI.Instance.onCloseUI -= OnClose;

            // go next state.
            Finish();
            return;
        }
    }
}
