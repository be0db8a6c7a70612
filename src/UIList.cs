/// <summary>
/// The screens of the newer UI generation that UIManager opens. An entry's name is the name of the
/// screen's view, UI/NewUI/<name> under Resources, and of the screen's object once it is loaded.
/// </summary>
public enum UIList
{
	New_LoginUI,
	MessageBoxUI,
	LoadingTipUI,
	Revival_UI_Item,
	ClearResultBoxUI,
	SkyIslandUI_MapView,
	NpcTalkUI2,
	SuccessInfoPopUI,
	VIPGradeUI,
	VIPInfoUI,
}
