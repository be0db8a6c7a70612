using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The box of the farm panel's worker tab that employs a worker: it names the worker item of the
/// inventory that the employment uses up (an item of the "npcuse" table) and how many the player
/// has; OK asks the server for the worker, who then stands by the structure the panel shows.
/// </summary>
public class NPCMessageBox02 : MonoBehaviour
{
	public static NPCMessageBox02 Instance = null;

	UILabel mLblMessage;
	UIImageButton mBtnOK;

	DnItem mWorkerItem;

	void Awake()
	{
		mLblMessage = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Label_Message", true );
		mBtnOK = SundriesFunc.GetComponentInChildren<UIImageButton>( gameObject, "Button_OK", true );
		Instance = this;
	}

	public void Open( bool bOpen )
	{
		NGUITools.SetActive( gameObject, bOpen );
		if( !bOpen )
			return;

		mWorkerItem = FindWorkerItem();

		if( null != mLblMessage )
			mLblMessage.text = ( null != mWorkerItem ) ? string.Format( "{0} x {1}", mWorkerItem.m_szItemName, Task<PlayerTask>.Instance.Inventory.GetItemCount( mWorkerItem.m_nClassID ) ) : string.Empty;

		// No worker item, or every place taken: nothing to employ with.
		DnWorkerNpcMng mng = Singleton<DnWorkerNpcMng>.Instance;
		bool bFull = mng.nCurrWorkerNpcCount + mng.SystemWorkerNpcCount >= mng.nWorkerNpcMaxCount;
		if( null != mBtnOK )
			mBtnOK.isEnabled = ( null != mWorkerItem ) && !bFull;
	}

	// The first item of the inventory that employs a worker.
	DnItem FindWorkerItem()
	{
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "npcuse" );
		if( null == table )
			return null;

		foreach( THnpcuse row in table.GetItemList() )
		{
			List<DnItem> list = Task<PlayerTask>.Instance.Inventory.GetFindItemItemID( row._ItemID );
			if( list.Count > 0 )
				return list[0];
		}
		return null;
	}

	void OnOK()
	{
		if( null == mWorkerItem )
			return;

		Vector3 vPos = Vector3.zero;
		if( null != FarmBaseUI.Instance && null != FarmBaseUI.Instance.mStructure )
			vPos = FarmBaseUI.Instance.mStructure.transform.position;

		Singleton<DnWorkerNpcMng>.Instance.RequestAddNpc( mWorkerItem.UniqueID, vPos.x, vPos.z );
		Open( false );
	}

	void OnCancel()
	{
		Open( false );
	}

	void OnClose()
	{
		Open( false );
	}
}
