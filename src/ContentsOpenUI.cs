/*
 * Plays a popup that announces opened content from a THoperator row. SetDisp fills the title and
 * description strings and starts the opening sequence. That sequence triggers both wing animators,
 * scales the content in beside a particle instance, and allows clicks two seconds later. A click
 * scales the popup out, hides it, advances NpcTalkUI2 and destroys the particle instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContentsOpenUI : MonoBehaviour
{
    private UILabel title;

    private UILabel des;

    public Animator[] wingAniArr;

    private THoperator info;

    private bool isEnd;

    private GameObject content;

    private GameObject effect;

    private GameObject insEffect;

    private void Awake()
    {
        // Replaces the public array with the left and right wing animators found under the named
        // children, so any inspector values are discarded.
        this.wingAniArr = new Animator[2];
        GameObject gameObject = SundriesFunc.FindChildObject(base.gameObject, "WingLeft");
        this.wingAniArr[0] = gameObject.GetComponentInChildren<Animator>("Wing", true);
        gameObject = SundriesFunc.FindChildObject(base.gameObject, "WingRight");
        this.wingAniArr[1] = gameObject.GetComponentInChildren<Animator>("Wing", true);
        this.content = SundriesFunc.FindChildObject(base.gameObject, "Content");
        this.title = this.content.GetComponentInChildren<UILabel>("Title", true);
        this.des = this.content.GetComponentInChildren<UILabel>("Des", true);
        // Loaded once here and instantiated again on each play.
        this.effect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Actor/dungeon/dungeon_particle/dungeon_particle_02/dungeon_particle_02_01_prefab", false);
    }

    private void OnEnable()
    {
        // Volume follows the effect volume whenever the object is enabled or SetDisp runs, if an
        // audio source is present.
        if (base.audio)
        {
            base.audio.volume = Singleton<EtSoundMng>.Instance.effectVolume;
        }
        // Restores full scale, since co_Close shrinks the object to zero.
        base.transform.localScale = Vector3.one;
    }

    public void SetDisp(THoperator getInfo)
    {
        if (base.audio)
        {
            base.audio.volume = Singleton<EtSoundMng>.Instance.effectVolume;
        }
        this.info = getInfo;
        base.StartCoroutine(this.co_PlayAni());
        this.title.text = Singleton<UIStringMng>.Instance.GetString(getInfo._NameID);
        this.des.text = Singleton<UIStringMng>.Instance.GetString(getInfo._TextID);
    }

    private IEnumerator co_PlayAni()
    {
        // isEnd stays false for about 2.3 seconds (the 0.3 second wait plus 2 seconds), and
        // OnClick is ignored during that time.
        this.isEnd = false;
        int i = 0;
        while (i < this.wingAniArr.Length)
        {
            this.wingAniArr[i].SetTrigger("Open");
            i++;
        }
        this.content.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.3f);
        this.insEffect = SundriesFunc.Instantiate(this.effect);
        SundriesFunc.ChangeLayer(this.insEffect, "gui", null);
        this.insEffect.transform.parent = base.transform;
        this.insEffect.transform.localPosition = Vector3.zero;
        TweenScale kTWScale = TweenScale.Begin(this.content, 0.3f, Vector3.one);
        kTWScale.method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(2f);
        this.isEnd = true;
        yield break;
    }

    private void OnClick()
    {
        if (!this.isEnd)
        {
            return;
        }
        base.StartCoroutine(this.co_Close());
    }

    private IEnumerator co_Close()
    {
        // The 0.15 second shrink finishes inside the 0.2 second wait, so the object is hidden at
        // zero scale.
        TweenScale kTWScale = TweenScale.Begin(base.gameObject, 0.15f, Vector3.zero);
        kTWScale.method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(0.2f);
        this.SetActive(false);
        NpcTalkUI2 talkUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.NpcTalkUI2) as NpcTalkUI2;
        if (talkUI != null)
        {
            talkUI.OnNextButton();
        }
        // Scale is restored after hiding so the next display starts at full size.
        base.gameObject.transform.localScale = Vector3.one;
        UnityEngine.Object.Destroy(this.insEffect);
        this.insEffect = null;
        yield break;
    }

    private void SetActive(bool isActive)
    {
        base.gameObject.SetActive(isActive);
    }
}
