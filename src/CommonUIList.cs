/// <summary>
/// The common parts that screens build themselves from, which UIManager loads from the views
/// UI/NewUI/Common/<name> (GetCommonUIObj, AddChildCommonUI).
/// </summary>
public enum CommonUIList
{
	ItemObject_Mini,
	Sub_Frame,
	Common_CharSelect_UI,
	Balloon_CharacterInfoUI,
}
