using UnityEngine;

/// <summary>
/// One worker of the worker list of the farm panel: its name and what it works at. Selecting it
/// tells the panel (the "SelectFarmGridItem" message), whose dismiss button then acts on it, and
/// turns the NPC camera on it; npc must be set before Start runs.
/// </summary>
public class NpcItem : MonoBehaviour
{
	public DnNpc npc;

	UILabel mName;
	UILabel mWork;
	DnObjectCheckBox mObjCheckBox;

	void Start()
	{
		mName = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Label_Name", false );
		mWork = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Label_Work", false );
		mObjCheckBox = SundriesFunc.GetComponent<DnObjectCheckBox>( gameObject );
		if( null != mObjCheckBox )
			mObjCheckBox.rootRatioObject = transform.parent;

		Refresh();
	}

	void Refresh()
	{
		if( null == npc )
			return;

		if( null != mName )
			mName.text = npc.State.Name;

		if( null != mWork )
		{
			// A working NPC shows the element it grows.
			mWork.text = string.Empty;
			DnNpcState npcState = npc.State as DnNpcState;
			if( null != npcState && npcState.npcState == DnNpcState.NpcState.Working )
			{
				THfarmelement thElement = Singleton<DnTableMng>.Instance.GetItem<THfarmelement>( npcState.SubordinationNourishClassID, false );
				if( null != thElement )
					mWork.text = Singleton<UIStringMng>.Instance.GetString( thElement._Name );
			}
		}
	}

	void OnSelectItem( bool bChecked )
	{
		if( bChecked )
		{
			EtMessenger<object>.Broadcast( "SelectFarmGridItem", npc, MessengerMode.DONT_REQUIRE_LISTENER );
			DnCamera.SetActive<DnNpcCamera>( DnCamera.ActiveCameraEffect.MovePosition, 1.0f );
		}
		else
		{
			EtMessenger<object>.Broadcast( "SelectFarmGridItem", null, MessengerMode.DONT_REQUIRE_LISTENER );
		}
	}
}
