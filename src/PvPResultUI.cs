/*
 * Shows the victory, defeat or draw banner after a PvP match, plays the matching sound, and on a
 * win spawns a pooled particle effect over the victory sprite. Set restarts the scale tween and
 * the timer. Update adds frame time, and once three seconds have passed it plays the tween in
 * reverse. OnFinished closes the UI only after that point.
 */
using UnityEngine;
using AssetBundles;

public class PvPResultUI : GeneralUI
{
	private TweenScale baseTS;

	public UISprite SPR_Victory;

	public UISprite SPR_Lose;

	private float hideDelta;

	private ePVP_RESULT pvpResult;

	private GameObject mWinnerEffect;

	private void Awake()
	{
		this.baseTS = SundriesFunc.GetComponentInChildren<TweenScale>(base.gameObject, "root", false);
		this.mWinnerEffect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select_pc/village_select_pc_effect06_prefab", false);
	}

	public void Set(ePVP_RESULT result)
	{
		this.baseTS.Reset();
		this.baseTS.Play(true);
		this.hideDelta = 0f;
		this.pvpResult = result;
		// Every result other than WIN, including DRAW, plays the lose sound.
		AudioClip sndClip = Singleton<EtResMng>.Instance.Load<AudioClip>((result != ePVP_RESULT.WIN) ? "Sound/UI/UI_PvP_Lose" : "Sound/UI/UI_PvP_Victory", true);
		Singleton<EtSoundMng>.Instance.PlaySound2D(sndClip, 1f, 1f, 0f, false);
		if (this.pvpResult == ePVP_RESULT.WIN)
		{
			this.SPR_Victory.enabled = true;
			this.SPR_Lose.enabled = false;
			GameObject gameObject = Singleton<ObjectPoolMng>.Instance.Instantiate(this.mWinnerEffect);
			SundriesFunc.ChangeLayer(gameObject, "gui", null);
			Vector3 position = this.SPR_Victory.transform.position;
			// Lowering z by one places the effect one unit off the sprite's plane along z.
			position.z -= 1f;
			gameObject.transform.transform.parent = base.transform.transform;
			gameObject.transform.position = position;
			gameObject.SetActive(true);
		}
		else if (this.pvpResult == ePVP_RESULT.LOSE)
		{
			this.SPR_Victory.enabled = false;
			this.SPR_Lose.enabled = true;
		}
		else if (this.pvpResult == ePVP_RESULT.DRAW)
		{
			this.SPR_Victory.enabled = false;
			this.SPR_Lose.enabled = false;
		}
	}

	private void Update()
	{
		if (this.hideDelta >= 3f)
		{
			// Runs on every frame after three seconds, not once.
			this.baseTS.Play(false);
		}
		this.hideDelta += Time.deltaTime;
	}

	private void OnFinished()
	{
		// Calls made before three seconds have passed do nothing, so the UI stays open.
		if (this.hideDelta >= 3f)
		{
			MonoSingleton<UIManager>.instance.CloseUI(UIList.PvPResultUI);
		}
	}
}
