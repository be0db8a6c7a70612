/*
 * Shows a short result popup after a gem is equipped. Awake stores the instance and loads a
 * particle effect prefab once. Open activates the popup, instantiates that effect as a gui-layer
 * child and starts a coroutine that deactivates the popup after one second. When no instance
 * exists, the Instance getter asks UIMng to load the UI.
 */
using UnityEngine;
using System.Collections;

public class EquipGemResultUI : MonoBehaviour
{
	public static string _MY_NAME = "EquipGemResultUI";
	public static bool _IS_INSTANCED { get { return m_Instance != null; } }

	private static EquipGemResultUI m_Instance;
	public  static EquipGemResultUI Instance {
		get {
			if ( m_Instance == null && Singleton<UIMng>.Instance != null )		// 인스턴스 생성
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );

			return m_Instance;
		}
	}

	void Awake()
	{	// 인스턴스 지정
		m_Instance = this;	
		mEffect = Singleton< EtResMng >.Instance.Load< GameObject >( "Particle@/Common/village_select_pc/village_select_pc_effect03_prefab" );
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

    GameObject mEffect;

	void OnClose()
	{
		gameObject.SetActiveRecursively( false );
	}

	public void Open()
	{
		gameObject.SetActiveRecursively( true );

		GameObject go = SundriesFunc.Instantiate(mEffect);
		SundriesFunc.ChangeLayer(go, "gui");
		go.transform.parent = transform;

        StartCoroutine(Close());
       
	}

	IEnumerator Close()
	{
		yield return new WaitForSeconds(1.0f);
        OnClose();
	}
}
