/*
 * Shows a short banner naming the stage being entered, then closes itself. For dungeon and
 * dragon-road scenes it builds an NGUI colour-tagged label from the theme's group name, the theme
 * name and the second space-separated word of the dungeon name. Island scenes get one fixed string
 * instead. A coroutine started at the end of Open waits 2.5 seconds, starts an alpha tween on all
 * children and deactivates the object.
 */
using DataTable;
using UnityEngine;
using System.Collections;

public class DungeonEnterAlarmUI : GeneralUI
{
    public UILabel Lbl_StageName;

    public override void Open()
    {
        base.Open();
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -4000f);

        if (DnMainFrame.sceneType == DnMainFrame.SceneType.dungeon ||
            DnMainFrame.sceneType == DnMainFrame.SceneType.dragonroad)
        {
            // The dungeon row comes from the ID held by the dungeon task. If either table lookup
            // returns null, the label keeps whatever text it had before.
            THdungeonset thdung = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(Task<DungeonTask>.Instance.DungeonTableID, false);
            if (thdung != null)
            {
                THtheme ththeme = Singleton<DnTableMng>.Instance.GetItem<THtheme>(thdung._Theme, false);
                if (ththeme != null)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append("[FFFFFF]");
                    sb.Append(Singleton<UIStringMng>.Instance.GetString(ththeme._GroupName));
                    sb.Append("[-] [F6E7B4]");
                    sb.Append(Singleton<UIStringMng>.Instance.GetString(ththeme._Name));
                    sb.Append("[-] ");

                    // Only the second word of the localized dungeon name is shown. For a name "A
                    // B", "B" is appended; a one-word name adds nothing after the theme names.
                    string[] stageStr = Singleton<UIStringMng>.Instance.GetString(thdung._Name).Split(new char[] { ' ' });
                    if (stageStr.Length > 1)
                    {
                        sb.Append("[FFFFFF]");
                        sb.Append(string.Format(stageStr[1]));
                        sb.Append("[-]");
                    }
                    Lbl_StageName.text = sb.ToString();
                }
            }
        }
        else if (DnMainFrame.sceneType == DnMainFrame.SceneType.Island)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("[F6E7B4]");
            sb.Append(Singleton<UIStringMng>.Instance.GetString(1873));
            sb.Append("[-]");
            
            Lbl_StageName.text = sb.ToString();
        }

        // This runs for every scene type, so scenes other than the three checked keep the label's
        // previous text but still close after the delay.
        this.StartCoroutine(FadeAway(2.5f));
    }

    IEnumerator FadeAway(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Fades every child widget from alpha 1 to 0 over 0.5 seconds with ease-in.
        TweenAlphaAllChild tweenAlpha = TweenAlphaAllChild.Begin(gameObject, 0.5f, 1.0f, 0.0f);
        tweenAlpha.method = UITweener.Method.EaseIn;

        gameObject.SetActive(false);
    }

    public void OnCancelPreviewCamera()
    {
        Debug.Log("OnCancelPreviewCamera");
    }
}
