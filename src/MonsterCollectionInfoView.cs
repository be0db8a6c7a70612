/*
 * Shows one collection monster in a UI texture, drawn by its own camera far from the scene. Start
 * builds the render texture, a camera that draws only the "monster" layer, and a light.
 * MakeMonster spawns the actor and its effects in front of that camera, and Update then rescales
 * the actor and moves its weapons onto the same layer once they appear. Dragging rotates the
 * actor; a release without a drag plays a random "select_motion" action. Disabling the view
 * destroys the actor, so MakeMonster must run again after it is re-enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterCollectionInfoView : MonoBehaviour 
{
    private Camera				m_kCamera				= null;
    private RenderTexture 		m_kRenderTexture		= null;
    private UITexture			m_kUITexture			= null;
    /// <summary>
    /// The displayed actor; MakeMonster replaces it and OnDisable or OnDestroy destroys it, and
    /// every input handler returns early while it is null.
    /// </summary>
    private DnMonsterActor		m_kMonster 				= null;
    public float					MonsterScale			= 1.0f;
	  /// <summary>
	  /// Set by MakeMonster and cleared by Update once a weapon pass has run, so the weapon scaling
	  /// is applied once per spawned monster.
	  /// </summary>
	  public bool					m_bFindWeapon			= false;
    /// <summary>
    /// Scale read from the monster book row in MakeMonster and reused by Update for the actor and
    /// its weapons.
    /// </summary>
    private float					m_fNeedScale			= 0.0f;
    /// <summary>
    /// Set by OnDrag so that the OnPress(false) ending a drag does not also play a selection
    /// motion.
    /// </summary>
    private bool                m_bDrag                 = false;
    
    /// <summary>
    /// The material, texture and camera are created here and never rebuilt, so they exist only
    /// after Start has run.
    /// </summary>
    private void Start()
    {
        m_kUITexture = SundriesFunc.GetComponent<UITexture>(this.gameObject);
        m_kUITexture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
        m_kUITexture.mainTexture = m_kRenderTexture = new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32);
        
		// 카메라를 생성한다.
        GameObject kNewCamGameObject = new GameObject("MonsterCollectionInfoViewCamera");
        m_kCamera = kNewCamGameObject.AddComponent<Camera>();
        m_kCamera.clearFlags = CameraClearFlags.SolidColor;
        m_kCamera.backgroundColor = Color.clear;
        // Only objects on the "monster" layer reach the texture, which is why the weapons and
        // effects are moved onto that layer.
        m_kCamera.cullingMask = 1 << LayerMask.NameToLayer("monster");
		m_kCamera.targetTexture = m_kRenderTexture;
        m_kCamera.fov = 35.0f;
        
        GameObject kNewLightGameObject = new GameObject("MonsterCollectionLight");
        Light kLight = kNewLightGameObject.AddComponent<Light>();
        kLight.type = LightType.Directional;
        kLight.color = new Color(0.84313726f, 0.6745098f, 0.6745098f, 1.0f);
        kLight.intensity = 0.5f;
        kNewLightGameObject.transform.parent = kNewCamGameObject.transform;
        
        float fX = 5000.0f;
        float fZ = -3.0f;        
        // The camera sits at (5000, 5000.6, -3), three units in front of the point where
        // MakeMonster places the actor, and faces +Z toward it.
        kNewCamGameObject.transform.position = new Vector3(fX, fX + 0.6f, fZ);

		// Renders one frame at once, so the cleared texture is valid before any monster exists.
		m_kCamera.Render();
    }
    
	/// <summary>
	/// Does nothing until MakeMonster has set both the actor and the weapon flag.
	/// </summary>
	void Update () 
	{
		if (null == m_kMonster)
			return;

		if (false == m_bFindWeapon)
			return;

		// Replaces the actor's scale with a uniform m_fNeedScale; a row scale of 1.5 gives (1.5,
		// 1.5, 1.5).
		m_kMonster.gameObject.transform.localScale = new Vector3(m_fNeedScale, m_fNeedScale, m_fNeedScale);
		
		var kAllWeapon = SundriesFunc.GetComponentsInChildren<DnWeapon>(m_kMonster.gameObject);
        foreach(var kWeapon in kAllWeapon)
        {
	        // Weapons must join the "monster" layer or the culling mask hides them, and each keeps
	        // its own scale multiplied by the same factor.
	        SundriesFunc.ChangeLayer(kWeapon.gameObject, "monster");
        	var kScale = kWeapon.gameObject.transform.localScale;
        	kScale *= m_fNeedScale;
        	kWeapon.gameObject.transform.localScale = kScale;
        	m_bFindWeapon = false;
        }
	}
    
    /// <summary>
    /// Shows the camera again with the view; the actor is not recreated here.
    /// </summary>
    private void OnEnable()
    {
        if(null != m_kCamera) m_kCamera.gameObject.SetActiveRecursively(true);
    }
    
    /// <summary>
    /// Hides the camera and resets the per-monster state, so a later MakeMonster starts from
    /// scratch.
    /// </summary>
    private void OnDisable()
    {
        if (null != m_kCamera)
            m_kCamera.gameObject.SetActiveRecursively(false);

        m_fNeedScale = 0.0f;
		m_bFindWeapon = false;
        m_bDrag = false;
        
        if (null != m_kMonster)
        {
            NGUITools.DestroyImmediate(m_kMonster.gameObject);
            m_kMonster = null;
        }
    }
    
    /// <summary>
    /// Frees every object Start and MakeMonster created, and releases the render texture before
    /// destroying it.
    /// </summary>
    private void OnDestroy()
    {
        if (null != m_kCamera)
        {
			NGUITools.DestroyImmediate(m_kCamera.gameObject);
            m_kCamera = null;
        }
        
        if(null != m_kMonster)
        {
            NGUITools.DestroyImmediate(m_kMonster.gameObject);
            m_kMonster = null;
        }

        if (null != m_kUITexture && null != m_kUITexture.material)
        {
            Destroy(m_kUITexture.material);
            m_kUITexture.material = null;
        }

        if (null != m_kRenderTexture)
        {
            m_kRenderTexture.Release();
            Destroy(m_kRenderTexture);
            m_kRenderTexture = null;
        }
    }
    
    /// <summary>
    /// Acts only on release: a press, or a release that ends a drag, just clears m_bDrag and
    /// returns.
    /// </summary>
    private void OnPress(bool pressed)
    {

        if (null == m_kMonster)
            return;
        
        if(pressed || m_bDrag)
        {
            m_bDrag = false;
            return;
        }

        if(null != m_kMonster.Action && null != m_kMonster.Action.ListActionElement)
        {          
            var kMonsterActionList = new List<string>();
            foreach(var kNowElement in m_kMonster.Action.ListActionElement)
            {
                // Matching ignores case, so any action whose name contains "select_motion" counts.
                if (false == kNowElement.szName.ToLower().Contains("select_motion"))
                    continue;
                
                kMonsterActionList.Add(kNowElement.szName);
            }
                
            if(0 < kMonsterActionList.Count)
            {
                var szActionName = SundriesFunc.GetRandomValue(
                    kMonsterActionList.ToArray());
                // One candidate is picked at random and started with zero blend times.
                if(false == string.IsNullOrEmpty(szActionName)) m_kMonster.Action.SetAction(szActionName, 0.0f, 0.0f, false);
            }
        }
        
        m_bDrag = false;
    }
    
    /// <summary>
    /// Each drag event turns the actor around the vertical axis by half a degree per pixel.
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        if (null == m_kMonster)
            return;
  
        m_bDrag = true;

        // Pre-multiplying rotates in the parent's space; a delta.x of 10 adds -5 degrees of yaw.
        m_kMonster.gameObject.transform.localRotation = Quaternion.Euler(0.0f, -0.5f * delta.x * 1 , 0.0f) * 
            m_kMonster.gameObject.transform.localRotation;
    }
    
    /// <summary>
    /// Replaces any shown monster with the one named by the book row, then schedules the weapon
    /// pass in Update through m_bFindWeapon.
    /// </summary>
    public void MakeMonster(THmonsterbook kResource)
    {
        if(null != m_kMonster)
        {
            Destroy(m_kMonster.gameObject);
            m_kMonster = null;
        }
        
        m_kMonster = DnActor.CreateMonsterActor (
            kResource._MonsterID, EtActionBase.USE_ELENEMT.Village, 1, (DnMonsterState.Grade)kResource._MonsterGrade) as DnMonsterActor;
            m_kMonster.Initialize ();
        
		var kTransform = m_kMonster.gameObject.transform;
		
        // The 180-degree yaw turns the actor's front toward the camera placed by Start.
        kTransform.position = new Vector3(5000.0f, 5000.0f, 0.0f);
        kTransform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		    m_fNeedScale = kResource._Scale;
		    var kScale = kTransform.localScale;
		    // The scale is multiplied here; Update later sets it to the uniform value once weapons
		    // are found.
		    kScale *= m_fNeedScale;
    		kTransform.localScale = kScale;
    		m_bFindWeapon = true;

        // Each background effect is optional: a load that yields null is skipped, and a loaded one
        // is parented to the actor, lowered by 0.05, shrunk to 0.6 and moved to the drawn layer.
        var kEffopMarkGo = Singleton<EtResMng>.Instance.Load<GameObject>(kResource._BackgroundEffect_01, false);
        if (null != kEffopMarkGo)
        {
            var kEffOpMarkClone = (GameObject)SundriesFunc.Instantiate(kEffopMarkGo);
            kEffOpMarkClone.transform.parent = kTransform;
            kEffOpMarkClone.transform.localPosition = new Vector3(0.0f, -0.05f, 0.0f);
            kEffOpMarkClone.transform.localScale *= 0.6f;
            SundriesFunc.ChangeLayer(kEffOpMarkClone.gameObject, "monster");
        }

        kEffopMarkGo = Singleton<EtResMng>.Instance.Load<GameObject>(kResource._BackgroundEffect_02, false);
        if (null != kEffopMarkGo)
        {
            var kEffOpMarkClone = (GameObject)SundriesFunc.Instantiate(kEffopMarkGo);
            kEffOpMarkClone.transform.parent = kTransform;
            kEffOpMarkClone.transform.localPosition = new Vector3(0.0f, -0.05f, 0.0f);
            kEffOpMarkClone.transform.localScale *= 0.6f;
            SundriesFunc.ChangeLayer(kEffOpMarkClone.gameObject, "monster");
        }
        
        // Exposes the applied scale through the public field.
        MonsterScale = m_fNeedScale;
    }
}
