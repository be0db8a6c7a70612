using UnityEngine;

/// <summary>
/// Inside starts true, so the check fires for a target within ReactionDistance.
/// </summary>
public class DistanceReactionSignal : ISignalStructure
{
    public float ReactionDistance;
    public string ReactionActionName;
    public bool Inside = true;      //Traget이 안에있으면 동작 Check, 밖에 있으면 bool값을 false로 해주면됨
}
