// Replacement for PlayMaker's stock LoadLevel action (HutongGames.PlayMaker.Actions): loads the
// scene of that name through Application.LoadLevel and finishes.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	public class LoadLevel : FsmStateAction
	{
		public FsmString levelName;

		public override void Reset()
		{
			levelName = "";
		}

		public override void OnEnter()
		{
			Application.LoadLevel(levelName.Value);
			Finish();
		}
	}
}
