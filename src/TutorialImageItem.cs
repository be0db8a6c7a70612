/*
 * Fills one tutorial page with an atlas, background and foreground sprites, a next button and
 * description text. A click on next goes to the state machine of the current scene type as a
 * "NEXT" event. SetItem relies on Awake having already found the named child widgets.
 */
using UnityEngine;

public class TutorialImageItem : MonoBehaviour
{
    UILabel mDescription;
    UISprite mBackground;
    UISprite mForeground;
    UIImageButton mNextButton;
    UISlicedSprite mDescBack;
 
    void Awake ()
    {
        mDescription = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Description", false);
        mBackground = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "BackgroundImage", false);
        mForeground = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "ForegroundImage", false);
        mNextButton = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "NextButton", false);
        mDescBack = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "DescBack", false);
    }

    public void SetItem(string atlasName, string backImage, string foreImage, bool buttonShow, int desc)
    {
        // The atlas prefab is loaded and cloned on each call, and nothing is changed if the load
        // or the clone returns null.
        GameObject atlasRes = Singleton<EtResMng>.Instance.Load<GameObject>("UI/TutorialAtlas");
        if (atlasRes == null)
            return;

        GameObject clone = SundriesFunc.Instantiate(atlasRes);
        if (clone == null)
            return;

        mForeground.atlas = SundriesFunc.GetComponentInChildren<UIAtlas>(clone, atlasName, false);
        mBackground.atlas = SundriesFunc.GetComponentInChildren<UIAtlas>(clone, atlasName, false);

        // An empty or null image name hides that sprite.
        DnGUITools.SetActive(mBackground.gameObject, !string.IsNullOrEmpty(backImage));
        mBackground.spriteName = backImage;

        DnGUITools.SetActive(mForeground.gameObject, !string.IsNullOrEmpty(foreImage));

        // The foreground sprite name gets a suffix for the local actor's class. For example,
        // "step1" for an Archer becomes "step1-A". Other actor types leave spriteName as it was.
        switch( DnActor.s_LocalActor.State.actorType )
        {
        case DnActorState.ActorType.Warrior:
            mForeground.spriteName = string.Format("{0}-W", foreImage);
            break;
        case DnActorState.ActorType.Archer:
            mForeground.spriteName = string.Format("{0}-A", foreImage);
            break;
        case DnActorState.ActorType.Cleric:
            mForeground.spriteName = string.Format("{0}-C", foreImage);
            break;
        case DnActorState.ActorType.Sorceress:
            mForeground.spriteName = string.Format("{0}-S", foreImage);
            break;
        }

        // Keeps the foreground drawn one depth step above the background.
        mForeground.depth = mBackground.depth + 1;

        if (!string.IsNullOrEmpty(foreImage))
        {
            Vector3 scale = mForeground.transform.localScale;
            // The scale is twice the sprite's inner size, so a 100 by 50 inner rect gives a scale
            // of 200 by 100.
            scale.x = mForeground.GetAtlasSprite().inner.width * 2f;
            scale.y = mForeground.GetAtlasSprite().inner.height * 2f;

            mForeground.transform.localScale = scale;
        }

        DnGUITools.SetActive(mNextButton.gameObject, buttonShow);

        // desc is a string ID. Zero or a negative value hides the description backing and clears
        // the text.
        if (desc > 0)
        {
            DnGUITools.SetActive(mDescBack.gameObject, true);
            mDescription.text = Singleton<UIStringMng>.Instance.GetString(desc);
        }
        else
        {
            DnGUITools.SetActive(mDescBack.gameObject, false);
            mDescription.text = string.Empty;
        }
    }

    private void OnClickNext()
    {
        PlayMakerFSM fsm = null;
        // Scene types not listed leave fsm null, and then the click does nothing.
        switch (DnMainFrame.sceneType)
        {
            case DnMainFrame.SceneType.tutorial:
                fsm = Task<TutorialTask>.Instance.currentFSM;
                break;
            case DnMainFrame.SceneType.dungeon:
                fsm = Task<DungeonTask>.Instance.dungeonFSM;
                break;
            case DnMainFrame.SceneType.village:
                fsm = Task<VillageTask>.Instance.currentFSM;
                break;
            default:
                break;
        }

        if (fsm)
        {
            fsm.SendEvent("NEXT");
        }
    }
}
