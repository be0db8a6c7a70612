/// <summary>
/// Definitions of the mail.
/// </summary>
public class DnPostDefine
{
	// The mailbox building that the farm panel opens on (a structure id of the table "house").
	public enum PostFocusUI
	{
		FullPostList,
	}
}
