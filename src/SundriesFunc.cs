/*
 * Static helpers for Unity scene work: finding components and objects by type or by name ignoring
 * case, and setting layers, activity and renderers across whole hierarchies. Other helpers clone
 * and load prefabs through the resource and sound managers, handle NGUI wait indicators and grid
 * cell sizing, and provide small math, colour and random utilities. The class keeps no state of
 * its own. Shared behaviour lives in the component search helpers, which the wait-indicator and
 * UI-loading methods reuse, and in the Singleton<> managers they call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DnTableData;
using System.IO;
using UnityEngine;

public static class SundriesFunc
{
    /// <summary>
    /// Looks on go itself first and falls back to Unity's child search only when that misses; a
    /// null go logs an error and returns null instead of throwing.
    /// </summary>
    public static T GetComponent<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            Debug.LogError("GetComponent's go is null");
            return default(T);
        }

        T component = go.GetComponent<T>();
        if (component != null)
            return component;

        //이래도 없을 경우에만 찾자.
        component = go.GetComponentInChildren<T>();

        return component;
    }

    /// <summary>
    /// Collects go's own components, then those of its descendants. Unity's GetComponentsInChildren
    /// also returns go's own components, so the Where filter drops them to keep any component from
    /// being listed twice. bIncludeDeactive extends the child search to inactive objects.
    /// </summary>
    public static List<T> GetComponents<T>(GameObject go, bool bIncludeDeactive = false) where T : Component
    {
        List<T> list = new List<T>();

        // 현재 게임 오브젝트가 가지고 있는 컴포넌트
        list.AddRange(go.GetComponents<T>());

        // 현재 게임 오브젝트가 가지고 있는 자식 컴포넌트들.
        list.AddRange(go.GetComponentsInChildren<T>(bIncludeDeactive).Where(c => c.gameObject != go));

        return list;
    }

    /// <summary>
    /// Extension that returns the first T on go or its descendants whose object name equals name
    /// ignoring case, or the first T found when name is null; a miss returns null. Search order is
    /// Unity's GetComponentsInChildren order, which includes go itself.
    /// </summary>
    public static T GetComponentInChildren<T>(this GameObject go, string name = null, bool bIncludeDeactive = false) where T : Component
	{
		if (go == null)
		{
			Debug.Log("GetComponentInChildren's gameObject is null");
			return default(T);
		}
		
		// JS호환 temp.  
		T rtnComponent;

		Component[] components = go.GetComponentsInChildren(typeof(T), bIncludeDeactive);
		for (int i = 0; i < components.Length; i++)
		{
			rtnComponent = (T)components[i];	
		    if (name == null || rtnComponent.name.ToLower() == name.ToLower()) 
			{
				if (rtnComponent == null)
				{
					Debug.Log("GetComponentInChildren's go's c is null");
					return default(T);;
				}
				
				return rtnComponent;
		    }				
	    }

	    return default(T);
	}

    // 특정 컴포넌트가 포함된 게임오브젝트를 통째로 리턴.
    public static List<T> GetComponentsInChildren<T>(GameObject go, string name = null, bool bIncludeDeactive = false) where T : Component
    {
        List<T> bundle = new List<T>();

        // JS호환 temp.  
        T rtnComponent;

        Component[] components = go.GetComponentsInChildren(typeof(T), bIncludeDeactive);
        for (int i = 0; i < components.Length; i++)
        {
            rtnComponent = (T)components[i];
            if (name == null || rtnComponent.name.ToLower() == name.ToLower())
            {
                bundle.Add(rtnComponent);
            }
        }

        return bundle;
    }


    /// <summary>
    /// Returns a string argument unchanged and otherwise the TextAsset's name, so callers can pass
    /// either form; null gives an empty string, and any other type fails the cast with an
    /// exception.
    /// </summary>
    public static string GetSignalTextAseetString( object obj )
    {
        if ( null == obj )
            return string.Empty;

        if ( obj.GetType() == typeof( string ) )
            return (string)obj;

        return ((TextAsset)obj).name;
    }

	/// <summary>
	/// Sets the named layer on go and, through the recursion below, on every descendant. An object
	/// whose name contains any excludeStringList entry (case-sensitive substring) keeps its layer,
	/// but its children are still visited, so exclusion never covers a whole subtree.
	/// </summary>
	public static void ChangeLayer(GameObject go, string szLayerName, List<string> excludeStringList = null)
	{
        if (excludeStringList != null)
        {
            bool isInclude = false;

            for (int i = 0; i < excludeStringList.Count; i++)
            {
                if (go.name.Contains(excludeStringList[i]))
                {
                    isInclude = true;
                    Debug.Log(go.name + " is excluded from ChangeLayer");
                }
            }

            if (!isInclude)
                go.layer = LayerMask.NameToLayer(szLayerName);
        }
        else
        {
            go.layer = LayerMask.NameToLayer(szLayerName);
        }

		foreach (Transform trans in go.transform)
		{
			ChangeLayer(trans.gameObject, szLayerName, excludeStringList);
		}
	}	
	
	/// <summary>
	/// Adjusts the position.
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="trans">Trans.</param>
	/// <param name="vOffset">V offset.</param>
	public static Vector3 MakeOffsetPos( Transform trans, Vector3 vOffset )
	{
		// Offset parts are measured along the transform's own axes (x right, y up, z forward) and
		// ignore scale; turned 90 degrees about y, forward is world +x and right is world -z, so
		// an offset of (1,0,2) moves the point by (2,0,-1).
		Vector3 vPos = trans.position;	
		vPos += ( trans.forward * vOffset.z );
		vPos += ( trans.right * vOffset.x );
		vPos += ( trans.up * vOffset.y ); 
		return vPos;
	}
	
	/// <summary>
	/// After cloning, the sound manager inspects the clone before anything else, and a Renderer on
	/// the root (children are not checked) gets a MaterialDestroyer. A null original returns null
	/// without cloning.
	/// </summary>
	public static GameObject Instantiate( GameObject original ) 
	{
        if (original == null)
            return null;

        GameObject go = (GameObject)GameObject.Instantiate(original);
        if (go == null)
            return null;

		Singleton<EtSoundMng>.Instance.CheckPlayPrefab(go);        
		if( null != go.GetComponent< Renderer > () )
			go.AddComponent<MaterialDestroyer>();

		return go;
	}
	
	/// <summary>
	/// Same post-clone steps as the overload above, with the clone placed at vPos and rotation.
	/// </summary>
	public static GameObject Instantiate( GameObject original, Vector3 vPos, Quaternion rotation )
	{
        if (original == null)
            return null;
		
		GameObject go = (GameObject)GameObject.Instantiate(original, vPos, rotation);
		if (go == null)
			return null;
		
		Singleton<EtSoundMng>.Instance.CheckPlayPrefab(go);
		if( null != go.GetComponent< Renderer > () )
			go.AddComponent<MaterialDestroyer>();
		
		return go;
	}

    public static void SetActivate(GameObject go, bool bActive, bool bIncludeThis = true, bool bIncludeChild = true)
    {
        if (bActive == true)
            Activate(go, bIncludeThis, bIncludeChild);
        else
            Deactivate(go, bIncludeThis, bIncludeChild);
    }

	/// <summary>
	/// The recursive call passes true for both flags, so the flags only govern the first level:
	/// passing false, true leaves go unchanged but activates its whole subtree.
	/// </summary>
	public static void Activate( GameObject go, bool bActiveThis = true, bool bActiveChild = true )
	{
        if (bActiveThis)
        {
            go.active = true;
        }

        if( bActiveChild )
        {
			Transform trans = go.transform;
			for (int i = 0; i < trans.GetChildCount(); i++) 
			{	
				Activate(trans.GetChild(i).gameObject, true, true);
	        }
		}
	}
	
	/// <summary>
	/// Mirror of Activate, with the same rule that the flags apply only to the first level.
	/// </summary>
	public static void Deactivate( GameObject go, bool bDeactiveThis = true, bool bDeactiveChild = true )
	{
        if (bDeactiveThis)
        {
            go.active = false;
        }

        if( bDeactiveChild )
        {
			Transform trans = go.transform;
			for (int i = 0; i < trans.GetChildCount(); i++) 
			{	
				Deactivate(trans.GetChild(i).gameObject, true, true);
	        }
		}
	}

    //unity 메서드 중 찾지를 못하서 만듦 
	public static T FindInParents<T> (GameObject go) where T : Component
	{
		// Starts at go itself and walks up one parent at a time, so the nearest T wins; the loop
		// stops at the scene root and returns null when no T is found.
		if (go == null) 
            return null;
		
		var comp = go.GetComponent<T>();;
		if (comp == null)
		{
			Transform t = go.transform.parent;
			while (t != null && comp == null)
			{
				comp = t.gameObject.GetComponent<T>();
				t = t.parent;
			}
		}

		return comp;
	}

    /// <summary>
    /// Depth-first, pre-order search comparing names ignoring case; go is checked before its
    /// children, and the first child subtree with a match wins.
    /// </summary>
    public static GameObject FindChildObject(this GameObject obj, string name)
    {
        if (null == obj)
            return null;

        if ((obj.name.ToLower()) == name.ToLower())
            return obj;

        Transform trans = obj.transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            GameObject childObj = FindChildObject(trans.GetChild(i).gameObject, name);
            if (null != childObj)
            {
                return childObj;
            }
        }

        return null;
    }

	/// <summary>
	/// Returns the widget's rectangle in screen pixels as seen by the UI camera, with the origin at
	/// the top-left of the screen.
	/// </summary>
	public static Rect GetWidgetViewportRect( UIWidget widget )
	{
		/*
		 * Main Camera는 메인 게임 화면을 기준으로 하고 UI Camera는 NGUI 레이아웃을 기준으로 한다고 생각하시면 금방 이해가 가실 것 같습니다.
	           해상도는 레이어 배치나 ORTHOGRAPHIC SIZE가 맞아야 스크린 상 똑같아 보입니다.
		 */

        var trect = new Rect();

        Vector2 v2RelativeSize = widget.relativeSize;
	    Vector2 v2PivotOffset = widget.pivotOffset;
	    // The widget's own local rotation is zeroed while corners are projected and restored
	    // afterwards, so the result is the unrotated box; rotation on parents still applies.
	    Vector3 bakup = widget.cachedTransform.localEulerAngles;

		widget.cachedTransform.localEulerAngles = Vector3.zero;

		Vector3 v0 = Vector3.zero;
		Vector3 v1 = Vector3.zero;
	    // v0 is the pivot-offset corner, and v1 lies one relative width to its right and one
	    // relative height below it, both in widget local space.
	    v0.x += v2PivotOffset.x * v2RelativeSize.x;
	    v0.y += v2PivotOffset.y * v2RelativeSize.y;
	    v1.x += ( v2PivotOffset.x + 1 ) * v2RelativeSize.x;
		v1.y += ( v2PivotOffset.y - 1 ) * v2RelativeSize.y;
		v0 = widget.cachedTransform.localToWorldMatrix.MultiplyPoint(v0);
		v0 = MonoSingleton<UIManager>.instance.UICamera.WorldToScreenPoint(v0);
		// Screen points count y from the bottom; subtracting from Screen.height makes y grow
		// downwards, which keeps the height passed to Set positive.
		v0.y = Screen.height - v0.y;
		v1 = widget.cachedTransform.localToWorldMatrix.MultiplyPoint(v1);
		v1 = MonoSingleton<UIManager>.instance.UICamera.WorldToScreenPoint(v1);
		v1.y = Screen.height - v1.y;

		widget.cachedTransform.localEulerAngles = bakup;

        trect.Set(v0.x, v0.y, ( v1.x - v0.x ), (v1.y - v0.y));

        return trect;
	}

    /// <summary>
    /// go's own renderer is handled first without the '@' name check, so the root is toggled even
    /// if its name contains '@'. Renderers on active descendants are then switched, skipping names
    /// with '@' and anything in exceptList.
    /// </summary>
    public static void ShowGameObject(GameObject go, bool bShow = true, System.Collections.Generic.ICollection<Renderer> exceptList = null)
    {
        // 자신의 레더러 끄기.
        if (null != go.renderer)
        {
            if (null == exceptList || false == exceptList.Contains(go.renderer))
                go.renderer.enabled = bShow;
        }

        Component[] renderers = go.GetComponentsInChildren(typeof(Renderer));
        foreach (Renderer renderer in renderers)
        {
            if (null == renderer)
                continue;

            if (renderer.name.Contains("@"))
                continue;

            // 크로스 페이드 처리. (현재 레이어에서 다른 캐릭터가 있으면 쓸 수 없어서 껏다 켯다 한다.)
            if (null != exceptList && exceptList.Contains(renderer))
                continue;

            renderer.enabled = bShow;
        }
    }

    /// <summary>
    /// Keeps the scale-per-pixel factor when swapping the image. The factor is the current scale
    /// divided by the current inner size, averaged over x and y, unless fOrigScale is nonzero.
    /// Example: a 32x32 sprite at scale 64x64 gives factor 2, and switching to a 20x40 sprite sets
    /// scale 40x80 with z 0.
    /// </summary>
    public static void ChangeSpriteIcon( UISprite sprite, string spriteName, float fOrigScale = 0, bool resetScale = true )
    {
        if (null == sprite)
            return;

        // 스프라이트의 스케일로 크기를 조정하는 경우가 많음.
        // 원하는 스케일로 변경시키기 위해서 스프라이트 정보를 받아서 정사각형 기준으로 한 크기의 가로 세로 Factor를 계산해서 곱해주면 됨.
        if (sprite.GetAtlasSprite() == null)
            return;
        float fOrigFactor = (fOrigScale == 0) ? (sprite.cachedTransform.localScale.x / sprite.GetAtlasSprite().inner.width + 
        sprite.cachedTransform.localScale.y / sprite.GetAtlasSprite().inner.height) / 2.0f : fOrigScale;
        sprite.spriteName = spriteName;

        if (resetScale == true)
            sprite.cachedTransform.localScale = new Vector3(sprite.GetAtlasSprite().inner.width, sprite.GetAtlasSprite().inner.height, 0) * fOrigFactor;
    }

    /// <summary>
    /// Colours count as equal when r, g and b each differ by less than 0.04; alpha is ignored.
    /// </summary>
    public static bool EqualColor( Color a, Color b)
    {
        if( Mathf.Abs( a.r - b.r ) < 0.04f &&
            Mathf.Abs( a.g - b.g ) < 0.04f &&
            Mathf.Abs( a.b - b.b ) < 0.04f )
            return true;

        return false;
    }

    /// <summary>
    /// Edits the texture's pixels in place. First every pixel within EqualColor tolerance of
    /// clearColor becomes transparent. Then each fully opaque pixel gives alpha to up to lineWidth
    /// transparent neighbours left, right and in the rows before and after it. With an alpha below
    /// 1, rim pixels are not opaque, so the rim does not spread from itself.
    /// </summary>
    public static void MakeOutlineTexture( Texture2D tex, Color clearColor, int lineWidth = 3, float alpha = 0.5f )
    {
        // 외곽선 등만을 흰색으로 그리기 - 스텐실용 마스크용 - 프로그래스바 등만 사용할듯함.
        Color[] inColors = tex.GetPixels(0, 0, tex.width, tex.height);
        // 일단 클리어 색 부터 싹.
        for (int h = 0; h < tex.height; ++h)
        {
            for (int w = 0; w < tex.width; ++w)
            {
                // GetPixels returns the pixels row by row, so pixel (w, h) is at h * width + w.
                if (EqualColor(inColors[h * tex.width + w], clearColor))
                    inColors[h * tex.width + w].a = 0;
            }
        }
        // 라인 그리기
        for (int h = 0; h < tex.height; ++h)
        {
            for (int w = 0; w < tex.width; ++w)
            {
                if (inColors[h * tex.width + w] != clearColor && inColors[h * tex.width + w].a == 1.0f)
                {
                    for (int i = 1; i < 1 + lineWidth; i++)
                    {
                        try
                        {
                            // The w bounds checks stop a step past a row's end from wrapping into
                            // the neighbouring row.
                            if (w - i >= 0 && inColors[h * tex.width + (w - i)].a == 0)
                            {
                                // 외곽선 검출해서 바꾸기
                                inColors[h * tex.width + (w - i)].a = alpha;
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            if (w + i < tex.width && inColors[h * tex.width + (w + i)].a == 0)
                            {
                                inColors[h * tex.width + (w + i)].a = alpha;
                            }
                        }
                        catch
                        {
                        }
                        // Vertical neighbours have no bounds check: a row before 0 or past the
                        // last gives an index outside the array, the access throws, and the empty
                        // catch skips that neighbour.
                        try
                        {
                            if (inColors[(h - i) * tex.width + w].a == 0)
                            {
                                inColors[(h - i) * tex.width + w].a = alpha;
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            if (inColors[(h + i) * tex.width + w].a == 0)
                            {
                                inColors[(h + i) * tex.width + w].a = alpha;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        // 픽셀 설정.
        tex.SetPixels(inColors);
        inColors = null;
    }


	public static void Log(object format, params object[] paramList)
	{
	}

	// Resource Load.
	public static T LoadObjectResource< T >( string szPath, bool needCache = false ) where T : UnityEngine.Object
	{
		// Converts an asset path into a Resources-relative path by dropping the
		// "Assets/Resources/" prefix and the extension, so "Assets/Resources/UI/Icon.png" becomes
		// "UI/Icon", then loads it through EtResMng.
		string szExt = Path.GetExtension(szPath);
		string szResPath = szPath.Replace("Assets/Resources/", string.Empty);
		if (!string.IsNullOrEmpty(szExt))
			szResPath = szResPath.Replace(szExt, string.Empty);
		return (T)Singleton<EtResMng>.Instance.Load<T>(szResPath, needCache);
	}

    /// <summary>
    /// Actors in the trace cone are tried first: the nearest by squared distance that is not
    /// mineActor and passes IsHittable is chosen and returned through actorTarget. Props are
    /// searched only when no actor qualified, and the nearest fills propTarget, so at most one out
    /// value is set.
    /// </summary>
    public static GameObject SearchTarget(DnActor mineActor, float traceAngle, float traceDistance, out DnActor actorTarget, out DnProp propTarget)
    {
        actorTarget = null;
        propTarget = null;

        List<DnActor> lstActorResults = MGHitObject.CalcHitObject<DnActor>(
            mineActor.trans.position, mineActor.trans.forward,
            0, //  몬스터와의 거리는 무시. 앞쪽이고 rangAngle 안에 있으면 모두 타겟이 됨. 
            traceDistance, 
            0, //  몬스터 Height 0, Height Range 1 이면 타원형으로 판단함.
            1,
            0,
            traceAngle);

        float fSelTargetSqrDist = float.MaxValue;
        GameObject selTargetObj = null;

        // Only Attacker is filled in; this is the context IsHittable judges each candidate
        // against.
        MGHitObject.HitResult hitResult = new MGHitObject.HitResult();
        hitResult.Attacker = mineActor;

        foreach (DnActor actor in lstActorResults)
        {
            if (mineActor == actor)
                continue;

            if (actor.IsHittable(hitResult, false) == false)
                continue;

            Vector3 vDist = actor.trans.position - mineActor.trans.position;
            float fSqrDist = vDist.sqrMagnitude;
            // Using > rather than >= lets a later candidate at the same distance replace an
            // earlier one.
            if (fSqrDist > fSelTargetSqrDist)
                continue;

            fSelTargetSqrDist = fSqrDist;
            selTargetObj = actor.gameObject;
            actorTarget = actor;
        }

        if (null != selTargetObj)
            return selTargetObj;

        List<DnProp> lstPropResults = MGHitObject.CalcHitObject<DnProp>(
            mineActor.trans.position, mineActor.trans.forward,
            0, //  몬스터와의 거리는 무시. 앞쪽이고 rangAngle 안에 있으면 모두 타겟이 됨. 
            traceDistance,
            0, //  몬스터 Height 0, Height Range 1 이면 타원형으로 판단함.
            1,
            0,
            traceAngle);

        foreach (DnProp prop in lstPropResults)
        {
            Vector3 vDist = prop.trans.position - mineActor.trans.position;
            float fSqrDist = vDist.sqrMagnitude;
            if (fSqrDist > fSelTargetSqrDist)
                continue;

            fSelTargetSqrDist = fSqrDist;
            selTargetObj = prop.gameObject;
            propTarget = prop;
        }

        if (null == selTargetObj)
            return null;

        return selTargetObj;
    }

    /// <summary>
    /// GameObject.Find matches only active objects; if none matches, a new empty object with this
    /// name is created at the scene root.
    /// </summary>
    public static GameObject FindOrCreateGameObject(string szGameObjectName)
    {
        GameObject go = GameObject.Find(szGameObjectName);
        if (null != go)
            return go;

        go = new GameObject(szGameObjectName);
        return go;
    }

    /// <summary>
    /// The colour table's _RGBA field holds four byte values separated by semicolons, such as
    /// "255;128;0;255". ID 0, a missing row or a field without exactly four parts gives
    /// Color.clear; a part outside 0 to 255 makes byte.Parse throw.
    /// </summary>
    public static Color32 GetColor32(int colorTableID)
    {
        if( colorTableID == 0 )
            return Color.clear;
            
        THcolor tableColors = Singleton<DnTableMng>.Instance.GetTable("color").GetItem<THcolor>( colorTableID, false );
		if( null == tableColors )
			return Color.clear;

        string[] strColorElements = tableColors._RGBA.Split(';');

        if (strColorElements.Length != 4)
            return Color.clear;

        return new Color32(byte.Parse(strColorElements[0]), byte.Parse(strColorElements[1]), byte.Parse(strColorElements[2]), byte.Parse(strColorElements[3]));
    }

    /// <summary>
    /// Color32 converts implicitly to Color, dividing each byte by 255, so 128 becomes about 0.502.
    /// </summary>
    public static Color GetColor(int colorTableID)
    {
        return GetColor32(colorTableID);
    }

    /// <summary>
    /// Loads the named prefab without instantiating it, and returns it for the caller to clone.
    /// With bResetCellSize, the cell size is set to twice the extents of the BoxCollider on the
    /// prefab or its children, which is the collider's full size. Without a collider, a warning is
    /// logged and the cell size is kept.
    /// </summary>
    public static GameObject RefreshGridPanel(UIGrid rootGrid, string szPanelName = null, bool bDestroyChild = true, bool bResetCellSize = true )
    {
        if (null == rootGrid)
            return null;

        if( true == bDestroyChild )
        {
			// The count is read once and index 0 is destroyed each time, because DestroyImmediate
			// detaches the child at once and the remaining children shift down.
			Transform root = rootGrid.transform;
			int count = root.GetChildCount();
			for (int i = 0; i < count; i++) 
			{
				Transform target = root.GetChild(0);
				GameObject.DestroyImmediate(target.gameObject);
			}
        }

        if( string.IsNullOrEmpty(szPanelName) )
            return null;

        GameObject go = Singleton< EtResMng >.Instance.Load< GameObject >( szPanelName, false );
        if ( null == go )
            return null;

        if (bResetCellSize == false)
            return go;

        BoxCollider collider = GetComponent<BoxCollider>(go);
        if (null != collider)
        {
            rootGrid.cellWidth = collider.extents.x * 2;
            rootGrid.cellHeight = collider.extents.y * 2;
        }
        else
        {
            Debug.LogWarning("Grid Item 의 경우 반드시 BoxCollider 가 있어야 합니다. " + szPanelName);
        }

        return go;
    }

    /// <summary>
    /// Table counterpart of RefreshGridPanel without cell sizing; it returns null for an empty name
    /// or a failed load.
    /// </summary>
    public static GameObject RefreshTablePanel(UITable rootTable, string szPanelName = null, bool bDestroyChild = true)
    {
        if (true == bDestroyChild)
        {
            Transform root = rootTable.transform;
            int count = root.GetChildCount();
            for (int i = 0; i < count; i++)
            {
                Transform target = root.GetChild(0);
                GameObject.DestroyImmediate(target.gameObject);
            }
        }

        if (string.IsNullOrEmpty(szPanelName))
            return null;

        GameObject go = Singleton<EtResMng>.Instance.Load<GameObject>(szPanelName, false);
        if (null == go)
            return null;

        return go;
    }


    /// <summary>
    /// Prepends each ancestor's name while walking up, giving a path such as
    /// "/UIRoot/Panel/Button".
    /// </summary>
    public static string GetGameObjectFullName(GameObject obj)
    {
        string szFullName = "/" + obj.name;
        while( null != obj.transform.parent )
        {
            obj = obj.transform.parent.gameObject;
            szFullName = "/" + obj.name + szFullName;
        }
        return szFullName;
    }

    public static List< EtPrimitive.Sphere > EventObject2Sphere( List< DnEventObject > listEventObjects )
    {
        List< EtPrimitive.Sphere > listSphere = new List<EtPrimitive.Sphere>();
        foreach( var obj in listEventObjects )
        {
            listSphere.Add( new EtPrimitive.Sphere() { Center = obj.offset, fRadius = obj.Radius });
        }
        return listSphere;
    }

    /// <summary>
    /// Parents the indicator to the widget's panel at the widget's local position shifted by its
    /// pivot offset; EndWaitIndicator(UIWidget) searches for the name set here.
    /// </summary>
    public static void StartWaitIndicator(UIWidget widget)
    {
        GameObject go = Singleton<UIMng>.Instance.CreateUI("WaitIndicator_Widget", true);
        go.transform.parent = widget.panel.gameObject.transform;
        go.name = "WaitIndicator_Widget";
        go.transform.localScale = Vector3.one;

        go.transform.localPosition = widget.transform.localPosition + new Vector3(widget.pivotOffset.x, widget.pivotOffset.y, 0);;
    }

    /// <summary>
    /// Does nothing if a WaitIndicatorUI already exists on the grid or below it. With both flags
    /// false, RefreshGridPanel only loads the prefab, leaving existing rows and cell size alone.
    /// The name depends on upDir and is flipped by inveressort, and EndWaitIndicator(UIGrid) looks
    /// for either name.
    /// </summary>
    public static void StartWaitIndicator(UIGrid uiGrid, bool upDir = false)
    {
        WaitIndicatorUI comment = GetComponent<WaitIndicatorUI>(uiGrid.gameObject);

        if( null == comment )
        {
            GameObject go = RefreshGridPanel(uiGrid, "UI/WaitIndicator_DragPanel", false, false);
            GameObject indicator = NGUITools.AddChild(uiGrid.gameObject, go);

            if(true == upDir)
            {
                indicator.name = (!uiGrid.inveressort ? "____WaitIndicator" : "ZZZ_WaitIndicator");
            }
            else
            {
                indicator.name = (!uiGrid.inveressort ? "ZZZ_WaitIndicator" : "____WaitIndicator");
            }

            // 로딩 중이 그리드 슬롯 안보이게 하기. 그리드에는 Collider 가 있으므로 NGUITools.SetLayer 가 필요없음.
            BoxCollider collider = GetComponent<BoxCollider>(indicator.gameObject);
            // Scales x and y so the collider height matches a grid row, e.g. cellHeight 80 over a
            // collider 40 high gives 2; repositionNow then asks the grid to lay out again.
            float scale = uiGrid.cellHeight / collider.size.y;
            indicator.transform.localScale = new Vector3(indicator.transform.localScale.x * scale, indicator.transform.localScale.y * scale, indicator.transform.localScale.z );
            uiGrid.repositionNow = true;
        }
    }

    public static void StartWaitIndicator(UITable uiTable, bool upDir = false)
    {
        WaitIndicatorUI comment = GetComponent<WaitIndicatorUI>(uiTable.gameObject);

        if ( null == comment )
        {
            GameObject go = RefreshTablePanel(uiTable, "UI/WaitIndicator_DragPanel", false);

            GameObject indicator = NGUITools.AddChild(uiTable.gameObject, go);

            if (true == upDir)
                indicator.name = "____WaitIndicator";
            else
                indicator.name = "ZZZ_WaitIndicator";

            // Under a UIPanel, centerX comes from half the clip width minus half the bounds
            // extents: a 400-wide clip and extents.x of 30 give 200 - 15 = 185.
            UIPanel parentPannel = uiTable.transform.parent.gameObject.GetComponent<UIPanel>();
            if (null != parentPannel)
            {
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(indicator.transform);                
                indicator.GetComponent<WaitIndicatorUI>().centerX = (parentPannel.clipRange.z / 2) - (bounds.extents.x / 2);
            }

            uiTable.Reposition();
        }
    }

    /// <summary>
    /// Searches the widget's panel, including inactive objects, for the name
    /// StartWaitIndicator(UIWidget) assigns; returns false and logs if nothing is found.
    /// </summary>
    public static bool EndWaitIndicator(UIWidget widget)
    {
        WaitIndicatorUI comment = GetComponentInChildren<WaitIndicatorUI>(widget.panel.gameObject, "WaitIndicator_Widget", true);

        if( null == comment )
        {
            Debug.Log(string.Format("Grid Not WaitIndicator Component!! Widget:{0}", widget));
            return false;
        }

        GameObject.DestroyImmediate(comment.gameObject);

        return true;
    }

    public static bool EndWaitIndicator(UIGrid uiGrid)
    {
        // Either name may have been assigned by StartWaitIndicator(UIGrid), so both are tried;
        // inactive objects are included.
        WaitIndicatorUI comment = GetComponentInChildren<WaitIndicatorUI>(uiGrid.gameObject, "ZZZ_WaitIndicator", true);
        
        if (null == comment)
        {
            comment = GetComponentInChildren<WaitIndicatorUI>(uiGrid.gameObject, "____WaitIndicator", true);
        }

        if (null == comment)
        {
            Debug.Log(string.Format("Grid Not WaitIndicator Component!! Grid:{0}", uiGrid));
            return false;
        }

        GameObject.DestroyImmediate(comment.gameObject);

        return true;
    }

    public static bool EndWaitIndicator(UITable uiTable )
    {   
        // Same two-name lookup as the grid version, but inactive objects are not searched.
        WaitIndicatorUI comment = GetComponentInChildren<WaitIndicatorUI>(uiTable.gameObject, "ZZZ_WaitIndicator", false);

        if (null == comment)
        {
            comment = GetComponentInChildren<WaitIndicatorUI>(uiTable.gameObject, "____WaitIndicator", false);
        }

        if (null == comment)
        {
            Debug.Log(string.Format("Grid Not WaitIndicator Component!! Table:{0}", uiTable));
            return false;
        }

        GameObject.DestroyImmediate(comment.gameObject);

        return true;
    }


    /// <summary>
    /// Tells on which side of fwd targetDir lies, around up. With up = Vector3.up, fwd (0,0,1) and
    /// targetDir (1,0,0) give Cross = (0,1,0) and Dot = 1, so +1 means right; a parallel targetDir
    /// gives 0.
    /// </summary>
    public static float AngleDir( Vector3 fwd, Vector3 targetDir, Vector3 up )
	{
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		
		if (dir > 0.0f) {
            return 1.0f;
		} else if (dir < 0.0f) {
            return -1.0f;
		} 
		return 0.0f;
	}


    public static Color ChangeAlpha(Color color, float alpha)
    {
        // Color is a struct, so only the local copy changes, and that copy is returned.
        color.a = alpha;
        return color;
    }

    /// <summary>
    /// When bDuplication is true and the object already has that component, nothing is added and
    /// null is returned.
    /// </summary>
    public static Component AddComponent(GameObject obj, string component, bool bDuplication = false )
    {
        if (null == obj)
            return null;

        if ( bDuplication && null != obj.GetComponent(component) )
            return null;

        return obj.AddComponent(component);
    }

    public static T AddComponent<T>(GameObject obj, bool bDuplication = false) where T : Component
    {
        if ( null == obj)
            return null;

        if( bDuplication && null != obj.GetComponent<T>())
            return null;

        return obj.AddComponent<T>();
    }

    /// <summary>
    /// Destroy takes effect after the current update, so the component can still be found until
    /// then; returns false for a null obj or no such component.
    /// </summary>
    public static bool RemoveComponent(GameObject obj, string component)
    {
        if (null == obj)
            return false;

        Component comp = obj.GetComponent(component);
        if ( null == comp )
            return false;

        GameObject.Destroy(comp);
        return true;
    }

    public static bool RemoveComponent<T>(GameObject obj) where T : Component
    {
        if (null == obj)
            return false;

        Component comp = obj.GetComponent<T>();
        if (null == comp)
            return false;

        GameObject.Destroy(comp);
        return true;
    }

    public static void GenerationLinkedCollision(UILabel text, BoxCollider curCol, XMLString xmlStr, XMLString.ParseInfo parseInfo, GameObject linkedObj)
    {
        // The text before the first occurrence of resultStr gives the link's start, and resultStr
        // itself gives its size, both scaled by the label's local scale. The box is centred
        // halfway along the link at y 0, one unit lower in z than curCol's centre when curCol
        // exists.
        Vector2 startPointSize = text.font.CalculatePrintedSize(xmlStr.ParseString.Remove(xmlStr.ParseString.IndexOf(parseInfo.resultStr)), true, text.symbolStyle);
        startPointSize.x *= text.transform.localScale.x;
        startPointSize.y *= text.transform.localScale.y;
        Vector2 linkedCollisionSize = text.font.CalculatePrintedSize(parseInfo.resultStr, true, text.symbolStyle);
        linkedCollisionSize.x *= text.transform.localScale.x;
        linkedCollisionSize.y *= text.transform.localScale.y;

        BoxCollider linkBox = linkedObj.AddComponent<BoxCollider>() as BoxCollider;
        linkBox.center = new Vector3(startPointSize.x + (linkedCollisionSize.x / 2.0f), 0, (curCol != null) ? curCol.center.z - 1 : 0);
        linkBox.size = new Vector3(linkedCollisionSize.x, linkedCollisionSize.y, 1);
    }

    public static Vector3 MovePosition(Vector3 vPos, Vector3 vMovePos)
    {
        vPos += vMovePos;
        return vPos;
    }

        public static GameObject LoadAndInstantiateUI(string prefabName, string objName, GameObject root, string parentName, Vector3 pos)
    {
        // Goes through this class's Instantiate, so the sound check and MaterialDestroyer apply.
        // pos is set after parenting, so it is relative to the new parent, found by
        // case-insensitive name in root's subtree or root itself when parentName is empty.
        GameObject go = Instantiate(Singleton<EtResMng>.Instance.Load< GameObject >(prefabName, false));
        if (null == go)
        {
            Debug.LogError("LoadAndInstantiateUI's obj is null !!!");
            return null;
        }

        if (!string.IsNullOrEmpty(objName))
        {
            go.name = objName;
        }

        if (!string.IsNullOrEmpty(parentName))
        {
            go.transform.parent = GetComponentInChildren<Transform>(root, parentName);
        }
        else
        {
            go.transform.parent = root.transform;
        }
        
        go.transform.localPosition = pos;

        return go;
    }

    /// <summary>
    /// 배열에 따른 랜덤값 5
    /// </summary>
    public static T GetRandomValue<T>(this T[] values, EtRandom Random = null)
    {
        // values must hold at least one element; Unity's integer Random.Range excludes its upper
        // bound, giving 0 to Length-1. A supplied EtRandom replaces Unity's generator.
        int value = 0;

        if( null == Random )
            value = UnityEngine.Random.Range(0, values.Length);
        else
            value = Random.Range(0, values.Length);

        return values[value];
    }

    /// <summary>
    /// 배열에 비례하는배열에 따른 랜덤값 - 비례식
    /// </summary>
    /// <param name="values_ordering_of_ratios">확률[20%, 30% ...] 비례[80, 120, -..]</param>
    public static T GetRandomValue<T, U>(T[] values, U[] ratios, EtRandom Random = null)
    {
        // Picks values[i] with weight ratios[i], each converted to int. A draw in [0, sum) is
        // reduced by each ratio in turn, and the first index where it drops below 0 wins. ret
        // starts at 0, so values[0] is used when nothing is picked, and an index past values gives
        // default(T).
        int sumOfRatios = 0;
        for (int i = 0; i < ratios.Length; i++)
        {
            sumOfRatios += System.Convert.ToInt32(ratios[i]);
        }

        int random = 0;

        if( null == Random )
            random = UnityEngine.Random.Range(0, sumOfRatios);
        else
            random = Random.Range(0, sumOfRatios);

        int ret = 0;
        for (int i = 0; i < ratios.Length; i++)
        {
            random -= System.Convert.ToInt32(ratios[i]);

            if (random < 0)
            {
                ret = i;
                break;
            }
        }

        if (ret < 0 || ret >= values.Length)
            return default(T);

        return values[ret];
    }

    /// <summary>
    /// Example: ratios [20, 30, 50] sum to 100, and a draw of 35 becomes 15, then -15, giving index
    /// 1. All-zero ratios with Unity's generator draw 0, nothing goes below 0, and -1 is returned.
    /// </summary>
    public static int GetRandomIndex<T>(T[] ratios, EtRandom Random = null)
    {
        int sumOfRatios = 0;
        for (int i = 0; i < ratios.Length; i++)
        {
            sumOfRatios += System.Convert.ToInt32(ratios[i]);
        }

        int random = 0;

        if( null == Random )
            random = UnityEngine.Random.Range(0, sumOfRatios);
        else
            random = Random.Range(0, sumOfRatios);

        int ret = -1;
        for (int i = 0; i < ratios.Length; i++)
        {
            random -= System.Convert.ToInt32(ratios[i]);

            if (random < 0)
            {
                ret = i;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Smallest power of two at least nValue, never below 4: 3 gives 4, 5 gives 8, 16 stays 16.
    /// </summary>
    public static int GetNearPowerOfTwo(int nValue)
    {
        int nPower = 4;
        int nIndex = 0;
        while (true)
        {
            if (nPower >= nValue)
                break;
            nPower *= 2;
            nIndex++;
        }
        return nPower;
    }

    /// <summary>
    /// 두 값을 서로 바꾸기 `
    /// </summary>
	public static void swap<T>(ref T v1, ref T v2)
	{
		T container = v1;
		v1 = v2;
		v2 = container;
	}

	/// <summary>
	/// Ease-in-out curve: its slope 1 - cos(2*pi*val) is zero at both ends and 2 in the middle.
	/// After clamping, 0, 0.5 and 1 map to themselves, and 0.25 gives about 0.25 - 0.159 = 0.091.
	/// </summary>
	public static float GetVelocityFactor( float val )
	{
		val = Mathf.Clamp01(val);
		val -= Mathf.Sin(val * Mathf.PI * 2.0f) / (Mathf.PI * 2.0f);
		
		return val;
	}

	/// <summary>
	/// The shift pair rotates _base left one bit per character. uint times int is computed as long
	/// in C#, and the cast keeps the low 32 bits; the result depends on character order, and an
	/// empty string gives 0.
	/// </summary>
	public static int MakeHash( string str )
	{	
		int hash = 0;
		int len = str.Length;
		uint _base = (uint)0xEDB88320;
		
		for( int i = 0; i < len; ++i )
		{
			_base = ( _base << 1 ) | ( _base >> ( 4 * 8 - 1 ));
			hash = (int)( _base * hash + str[ i ] );
		}
		return hash;
	}

    /// <summary>
    /// Returns the int parsed from the first digit position whose remainder reads entirely as an
    /// int: "item12" gives 12, and "x1y2" gives 2 because "1y2" fails; -1 means none.
    /// </summary>
    public static int GetNumber(string number)
    {
        for (int i = 0, length = number.Length; i < length; ++i)
        {
            if (char.IsNumber(number[i]))
            {
                string parseTemp = number.Substring(i);
                int rtnNumber = 0;
                if (int.TryParse(parseTemp, out rtnNumber))
                    return rtnNumber;
            }
        }

        return -1;
    }

    // 32비트 int 두개를 64비트 long으로 만들기.
    public static long MakeKey(int nValue1, int nValue2)
    {
        // Example: MakeKey(1, 2) is 4294967296 + 2 = 4294967298.
        long nLongValue1 = nValue1;
        long nLongValue2 = nValue2;
        return nLongValue1 << 32 | nLongValue2;
    }
}
