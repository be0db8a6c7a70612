using System.Collections.Generic;

/// <summary>
/// The task of the operator (the guide) of the UI: the steps of the "operator" table. A step names
/// the screen or help it belongs to (_Parameter1) and, for a button's guide, the button
/// (_Parameter2); the steps of a help are chained by _NextOperID and shown one after another, each
/// with its name and text.
/// </summary>
public class OperatorTask : Task<OperatorTask>
{
	// Where an event notice is shown.
	public enum eEventNotifyType
	{
		VillageLobby,
	}

	public OperatorTask()
	{
		Instance = this;
	}

	private static List<THoperator> GetOperators( string szName )
	{
		List<THoperator> list = new List<THoperator>();
		foreach( ITableHeader row in Singleton<DnTableMng>.Instance.Value2ItemList<string>( "operator", "_Parameter1", szName, false, false ) ?? new List<ITableHeader>() )
			list.Add( (THoperator)row );
		return list;
	}

	// The guide steps of the screen's buttons.
	public List<THoperator> FindButtonOperator( string szUI )
	{
		return GetOperators( szUI ).FindAll( delegate( THoperator row ) { return !string.IsNullOrEmpty( row._Parameter2 ); } );
	}

	/// <summary>
	/// Shows the help of the key (a screen or part of one): its first step, then each next one when
	/// the player goes on.
	/// </summary>
	public void OnUIHelp( string szHelp )
	{
		List<THoperator> list = GetOperators( szHelp ).FindAll( delegate( THoperator row ) { return string.IsNullOrEmpty( row._Parameter2 ); } );
		if( list.Count == 0 )
		{
			UnityEngine.Debug.Log( "OperatorTask.OnUIHelp : no help " + szHelp );
			return;
		}

		// The first step is the one no other step of the help leads to.
		THoperator kFirst = list.Find( delegate( THoperator row ) { return !list.Exists( delegate( THoperator other ) { return other._NextOperID != 0 && other._NextOperID == row._OperID; } ); } );
		ShowStep( kFirst != null ? kFirst : list[0] );
	}

	private void ShowStep( THoperator kStep )
	{
		if( kStep == null )
			return;

		string szName = kStep._NameID != 0 ? Singleton<UIStringMng>.Instance.GetString( kStep._NameID ) : string.Empty;
		string szText = kStep._TextID != 0 ? Singleton<UIStringMng>.Instance.GetString( kStep._TextID ) : string.Empty;
		MessageBoxUI.Show( szName, szText, MessageBoxUI.MessageBoxType.OK, OnStepReturn, kStep );
	}

	private void OnStepReturn( MessageBoxUI.MessageBoxReturnType eReturnType, object objParam )
	{
		THoperator kStep = objParam as THoperator;
		if( kStep == null || kStep._NextOperID == 0 )
			return;

		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "operator" );
		if( table == null )
			return;
		ShowStep( table.Value2Item<int>( "_OperID", kStep._NextOperID ) as THoperator );
	}

	/// <summary>
	/// Whether a notice waits at the place: in the village lobby, missions to take.
	/// </summary>
	public bool CheckAchieveEvent( eEventNotifyType eType )
	{
		switch( eType )
		{
		case eEventNotifyType.VillageLobby:
			return GameUIGuide.GetMissionFlag();
		}
		return false;
	}
}
