// Replacement for NGUI's UIRoot (NGUI 2.x API): the top of the UI, which in NGUI scales the UI to
// the screen height. Nothing is drawn, so it holds the height that the UI is laid out for (640,
// the height the game keeps outside its tutorial screen).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 640;
}
