/*
 * Shows the HP gauge and HP/max label of one target actor. Init shows the panel and binds the
 * actor, and Update then refreshes the display only when the actor's HP differs from the last
 * value shown.
 */
using UnityEngine;

public class HUD_TargetPlayerEnergeUI : MonoBehaviour
{
	private static HUD_TargetPlayerEnergeUI m_Instance;
	public static string _MY_NAME = "HUD_TargetPlayerEnergeUI";
	
	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public static HUD_TargetPlayerEnergeUI Instance
	{
		get
		{
			if( m_Instance == null && Singleton<UIMng>.Instance != null )
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );

			return m_Instance;
		}
	}

	UISlider hpSlider;
	UILabel hpLabel;

	DnActor tagetActor;

	float maxHp;
	float curHp;

	void Awake()
	{
		m_Instance = this;

		hpSlider = SundriesFunc.GetComponentInChildren<UISlider>( gameObject, "HP_Gauge" );
		hpLabel = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "HP_Label" );

		// Starts hidden until Init is called.
		SetActive(false);
	}


	public void SetActive( bool isActive )
	{
		gameObject.SetActiveRecursively( isActive );
	}

	public void Init( DnActor getTagetActor )
	{
		SetActive(true);

		tagetActor = getTagetActor;

		// Max HP is captured only here, so later changes to the actor's MaxHP are not shown until
		// Init runs again.
		maxHp = curHp = tagetActor.State.MaxHP;
		SetHpGauge();
	}

	void Update()
	{
		if((tagetActor == null) || (curHp == tagetActor.State.HP))
			return;

		curHp = tagetActor.State.HP;

		SetHpGauge();
	}


	void SetHpGauge()
	{
		hpLabel.text = string.Format( "{0}/{1}", curHp, maxHp );
		// Example: 300 of 1200 sets the slider to 0.25.
		hpSlider.sliderValue = curHp / maxHp;
	}


}
