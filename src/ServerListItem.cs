/// <summary>
/// Holds one server list row: Awake caches the index, name, status and recommendation labels plus
/// the star and status background sprites by child name, for code that later fills them in.
/// </summary>
public class ServerListItem : UnityEngine.MonoBehaviour
{
    private UILabel Label_Index;

    private UILabel Label_ServerName;

    private UILabel Label_ServerStatusName;

    private UILabel Label_ServerRecommand;

    private UISprite Sprite_star;

    private UISprite Sprite_ServerStatusBack;

    private void Awake()
    {
        this.Label_Index = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_Index", false);
        this.Label_ServerName = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_ServerName", false);
        this.Label_ServerStatusName = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_ServerStatusName", false);
        this.Label_ServerRecommand = SundriesFunc.GetComponentInChildren<UILabel>(base.gameObject, "Label_ServerRecommand", false);
        this.Sprite_star = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "Sprite_star", false);
        this.Sprite_ServerStatusBack = SundriesFunc.GetComponentInChildren<UISprite>(base.gameObject, "Sprite_ServerStatusBack", false);
    }
}
