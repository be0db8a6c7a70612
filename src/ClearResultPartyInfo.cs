/*
 * Shows one party member's clear result: class icon, experience gained, optional event experience,
 * leader mark and a level label that counts up. SetInfo fills the widgets and primes the slider
 * with the levels gained and both experience rates. StartSliderEffect plays the slider after one
 * second. Each LevelUpEffect callback from the slider runs PlayLevelUpEffect, which plays the
 * particle and raises the label one level.
 */
using System.Collections;
using UnityEngine;

public class ClearResultPartyInfo : MonoBehaviour
{
    public SliderLevelUpEffect m_LevelUpSlider;

    public UISprite mClassIcon;

    public UISprite mLevelUpImg;

    public UILabel mExpLabel;

    public UILabel mEventExpLebel;

    public GameObject mLeaderIcon;

    public UILabel m_lbLevelClass;

    public ParticleSystem effect;

    private int preLevel;

    /// <summary>
    /// Counts level-up callbacks, so the label reads preLevel plus Count: preLevel 7 after two
    /// calls shows Lv.9.
    /// </summary>
    private int Count;

    private void Awake()
    {
        this.mLevelUpImg.enabled = false;
        this.m_LevelUpSlider.LevelUpEffect = new Callback(this.PlayLevelUpEffect);
    }

    public void SetInfo(int nCurLevel, float fCurExpRate, int nPreLevel, float fPreExpRate, int nClassID, bool bReader, int nExp, int nEventExp)
    {
        this.preLevel = nPreLevel;
        this.mExpLabel.text = string.Format(Singleton<UIStringMng>.Instance.GetString(4922), nExp);
        // The event experience label is hidden when nEventExp is zero or negative.
        if (nEventExp > 0)
        {
            this.mEventExpLebel.text = string.Format(Singleton<UIStringMng>.Instance.GetString(4921), nEventExp);
        }
        else
        {
            this.mEventExpLebel.gameObject.SetActive(false);
        }
        // Passes the number of levels gained, so going from 5 to 7 gives 2, along with the before
        // and after rates.
        this.m_LevelUpSlider.SetData(nCurLevel - nPreLevel, fPreExpRate, fCurExpRate);
        SundriesFunc.ChangeSpriteIcon(this.mClassIcon, DnGameAttribute.ActorTypeImageStringNew((DnActorState.ActorType)nClassID), 0f, true);
        if (nCurLevel > nPreLevel)
        {
            this.mLevelUpImg.enabled = true;
        }
        if (this.mLeaderIcon)
        {
            this.mLeaderIcon.gameObject.SetActive(bReader);
        }
        m_lbLevelClass.text = string.Format("Lv.{0}", preLevel);
    }

    public void StartSliderEffect()
    {
        StartCoroutine(co_StartSliderEffect());
    }

    IEnumerator co_StartSliderEffect()
    {
        yield return new WaitForSeconds(1f);
        m_lbLevelClass.text = string.Format("Lv.{0}", preLevel);
        m_LevelUpSlider.Play();
    }

    public void PlayLevelUpEffect()
    {
        effect.Play();
        ++Count;
        m_lbLevelClass.text = string.Format("Lv.{0}", preLevel + Count);
    }
}
