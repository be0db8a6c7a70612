/*
 * Hides a configured set of UI objects while this component is enabled and puts them back when it
 * is disabled. OnEnable looks up each name in hideUI through UIMng and builds a tree of
 * ChildActiveInfo records as it switches objects off. OnDisable walks those trees and turns back
 * on only the objects that were switched off. When isFullScreenUI is set, the main camera's
 * culling mask is saved and zeroed for the same span.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("LorvatiaGames/UI/Dependence")]
public class UIDependenceControl : MonoBehaviour
{
	public string[] hideUI;
	public bool disableOnly;
	public bool isFullScreenUI;
	private int mainCamerCullingMask;
	
	/// <summary>
	/// One node of a hidden tree; bActivate is true only when MakeActiveInDepth switched this
	/// object off itself.
	/// </summary>
	class ChildActiveInfo
	{
		public GameObject obj;
		public bool	bActivate = false;
		public List<ChildActiveInfo>	listChild = new List<ChildActiveInfo>();
	}
	
	private List<ChildActiveInfo>	listHideObject = new List<ChildActiveInfo>();
	private List<GameObject> listUniqueUI = new List<GameObject>();
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnEnable()
	{
		listHideObject.Clear();
		listUniqueUI.Clear();
		foreach(var name in hideUI){
			var obj = Singleton<UIMng>.Instance.FindUI(name);
			if(obj == null){
				continue;
			}
			// The two menu objects named in CheckMakeUniqueUI are only recorded in listUniqueUI,
			// and their trees are not switched off.
			if(CheckMakeUniqueUI(obj))
			{
				continue;
			}
			var info = new ChildActiveInfo();
			info.obj = obj;
			MakeActiveInDepth(info);
			listHideObject.Add(info);
		}
		if(isFullScreenUI)
		{
			mainCamerCullingMask = Camera.main.cullingMask;
			// A culling mask of 0 makes the main camera draw no layers.
			Camera.main.cullingMask = 0;
		}
	}
	
	void OnDisable()
	{
		// Returning here leaves the camera mask unchanged, and both lists keep their entries until
		// the next OnEnable clears them.
		if(!Singleton<UIMng>.Instance.IsInitialized)
		{
			return;
		}
		
		if(isFullScreenUI)
		{
			Camera.main.cullingMask = mainCamerCullingMask;
		}
		
		foreach(var obj in listUniqueUI){
			if(obj == null){
				continue;
			}
			ReleaseUniqueUI(obj);
		}
		
		listUniqueUI.Clear();
		
		foreach(var info in listHideObject)
		{
			ReleaseActiveInDepth(info);
		}
		listHideObject.Clear();
	}
	
	private bool CheckMakeUniqueUI(GameObject uiObject)
	{
		bool unique = false;
		
		switch(uiObject.name)
		{
		case "HUD_MainMenuUI":
			unique = true;
			break;
		case "HUD_SettingMenuUI":
			unique = true;
			break;
		}
		
		if(unique)
		{
			listUniqueUI.Add(uiObject);
		}
		return unique;
	}
	
	private void ReleaseUniqueUI(GameObject uiObject)
	{
		switch(uiObject.name)
		{
		case "HUD_MainMenuUI":
			break;
		case "HUD_SettingMenuUI":
			break;
		}
	}
	
	private void MakeActiveInDepth(ChildActiveInfo info)
	{
		// An object that is already off returns with no child records and bActivate false, so its
		// subtree stays as found and is not turned on later.
		if(disableOnly)
		{
			// もう非アクティブだったら、あえて処理しない
			if(info.obj.collider != null && !info.obj.collider.enabled)
			{
				return;
			}
		}else{
			if(!info.obj.active)
			{
				return;
			}
		}
		
		// チャイルドも再帰的に処理する
		Transform	trans = info.obj.transform;
		for(int i=0; i<trans.GetChildCount(); i++)
		{
			var child = new ChildActiveInfo();
			child.obj = trans.GetChild(i).gameObject;
			MakeActiveInDepth(child);
			info.listChild.Add(child);
		}
		// Children are recorded before their parent is switched off, and release restores them
		// first too.
		info.bActivate = true;
		if(disableOnly)
		{
			if(info.obj.collider != null)
			{
				info.obj.collider.enabled = false;
			}
		}else{
			info.obj.active = false;
		}
	}
	
	private void ReleaseActiveInDepth(ChildActiveInfo info)
	{
		if(info == null)
		{
			return;
		}
		// チャイルドももとに戻すっす
		for(int i=0; i<info.listChild.Count; i++)
		{
			ReleaseActiveInDepth(info.listChild[i]);
		}
		if(info.bActivate && info.obj != null)
		{
			if(disableOnly)
			{
				if(info.obj.collider != null)
				{
					info.obj.collider.enabled = true;
				}
			}else{
				info.obj.active = true;
			}
		}
	}	
}
