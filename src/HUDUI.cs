using UnityEngine;

/// <summary>
/// The base of the gauges (HUD) of the newer UI generation: a view whose object holds one is put
/// under UIManager's gaugeRoot when it loads, beside the screens, not on their stack.
/// </summary>
public class HUDUI : MonoBehaviour
{
}
