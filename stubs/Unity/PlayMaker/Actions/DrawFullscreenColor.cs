// Replacement for PlayMaker's stock action DrawFullscreenColor (HutongGames.PlayMaker.Actions API),
// with the game's own addition sForceDisable: while its state is active the action covers the whole
// screen with its colour, unless sForceDisable is set (the game's message boxes set it so that the
// cover does not hide them). It never finishes by itself. Nothing is drawn here: IsDrawing tells
// whether the screen would be covered now.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	public class DrawFullscreenColor : FsmStateAction
	{
		public static bool sForceDisable;

		public FsmColor color;

		bool m_Entered;

		// Not PlayMaker API: whether the colour covers the screen now.
		public bool IsDrawing
		{
			get { return m_Entered && !sForceDisable; }
		}

		public override void Reset()
		{
			color = Color.white;
		}

		public override void OnEnter()
		{
			m_Entered = true;
		}

		public override void OnExit()
		{
			m_Entered = false;
		}
	}
}
