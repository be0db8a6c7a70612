/*
 * Shows the balloon only while SocialTask reports a full gold tree, checked every frame once a
 * main camera exists.
 */
using UnityEngine;

class Balloon_MushroomUI : MonoBehaviour 
{
    void Start () 
    {

    }

    void LateUpdate()
    {
        if (Camera.main == null)
        {
            return;
        }

        SundriesFunc.SetActivate(gameObject, Task<SocialTask>.Instance.IsFullGoldTree() ? true : false, false, true);
    }

    void OnClickBalloon()
    {
    }
}
