// Stand-in for the XIGNCODE3 anti-cheat SDK's Unity component: DnMainFrame adds it to a
// "XignCodeSDK" object at start. Here it is present and checks nothing.
using UnityEngine;

public class XignCodeSDK : MonoBehaviour
{
}
