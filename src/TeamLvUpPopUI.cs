/*
 * Runs the team level-up popup. It shows the new team level, fills a grid with one TeamLvUpObject
 * row per reward type, and turns on two effect objects while open. When it was built from a
 * dungeon result, it forwards that result on close. The call order matters: Open empties the grid,
 * and AddReward reads the level stored by SetTeamLevel.
 */
using UnityEngine;

public class TeamLvUpPopUI : GeneralUI
{
    private const int STR_TEAM_LEVEL_FORMAT = 5439;

    public GameObject panel = null;
    public GameObject Spr_TitleBG = null;

    public UILabel TeamLevel = null;

    public UIGrid grid = null;
    public GameObject TeamLvUpPrefab = null;

    public GameObject enchant_effect_back_prefab = null;
    public Vector3 enchant_effect_back_offset = Vector3.zero;
    public Vector3 enchant_effect_back_scale = Vector3.one;

    public GameObject enchant_effect_front_prefab = null;
    public Vector3 enchant_effect_front_offset = Vector3.zero;
    public Vector3 enchant_effect_front_scale = Vector3.one;

    GameObject enchant_effect_back = null;
    GameObject enchant_effect_front = null;

    [Tooltip("팝업 종료 대기 초")]
    public int WAIT_CLOSE_SECOND = 5;

    private short team_level = 1;
    private int team_exp;

    public bool isDungeon = false;
    private DnResSystemDungeonResult dungeonInfo;

    void Awake()
    {
        // Both effects are created once up front, parented under panel, and left inactive until
        // Open.
        enchant_effect_back = LoadEffect(enchant_effect_back_prefab, enchant_effect_back_offset, enchant_effect_back_scale);
        enchant_effect_front = LoadEffect(enchant_effect_front_prefab, enchant_effect_front_offset, enchant_effect_front_scale);
    }

    GameObject LoadEffect(GameObject fxObj, Vector3 pos, Vector3 scale)
    {
        // If instantiation yields null, the slot stays null and Open retries the load.
        GameObject effect = SundriesFunc.Instantiate(fxObj);
        if (effect == null)
        {
            Debug.LogError(fxObj.name + " effect is missing");
            return null;
        }

        effect.transform.parent = panel.transform;
        effect.transform.localPosition = pos;
        effect.transform.localScale = scale;
        effect.SetActive(false);

        return effect;
    }

    public override void Open()
    {
        base.Open();

        // Removes rows from an earlier showing so rewards do not pile up across openings.
        DnGUITools.ClearChildren(grid.gameObject);

        if (enchant_effect_back == null)
            enchant_effect_back = LoadEffect(enchant_effect_back_prefab, enchant_effect_back_offset, enchant_effect_back_scale);

        if (enchant_effect_front == null)
            enchant_effect_front = LoadEffect(enchant_effect_front_prefab, enchant_effect_front_offset, enchant_effect_front_scale);

        if (enchant_effect_back != null)
            enchant_effect_back.SetActive(true); ;
        if (enchant_effect_front != null)
            enchant_effect_front.SetActive(true);
    }


    protected override void Close()
    {
        base.Close();
    }

    public override void OnClose()
    {
        base.OnClose();
        // Passes the stored result to DungeonTask together with team_exp from SetTeamLevel. It
        // then resets both fields so a later close does not send the same result again.
        if (isDungeon && dungeonInfo != null)
        {
            Task<DungeonTask>.Instance.DungeonResult_Clear(dungeonInfo, team_exp);
            isDungeon = false;
            dungeonInfo = null;
        }
    }

    public override void StackOpen()
    {
        base.StackOpen();
    }

    /// <summary>
    /// Must run before AddReward, because each row is initialized with team_level. Otherwise that
    /// value stays at 1 or at the level from a previous showing.
    /// </summary>
    public void SetTeamLevel(short level, int exp)
    {
        team_level = level;
        team_exp = exp;
        TeamLevel.text = Singleton<UIStringMng>.Instance.GetStringFormat(STR_TEAM_LEVEL_FORMAT, level);
    }

    public void SetDungeonInfo(DnResSystemDungeonResult kResponse)
    {
        // Marks the popup so that OnClose hands kResponse back to DungeonTask.
        isDungeon = true;
        dungeonInfo = kResponse;
    }

    public void AddReward(TeamLvUpObject.eTeamLevelUpType type)
    {
        GameObject obj = DnGUITools.AddChildItem(grid.gameObject, TeamLvUpPrefab, null);
        if (obj == null)
        {
            Debug.LogError("TeamLvUpPopUI's AddReward's obj is null !!!");
            return;
        }

        obj.transform.localPosition = new Vector3(0, 0, -10);
        // The row script gets the stored team level and shows only the group for this type.
        TeamLvUpObject scr = obj.GetComponent<TeamLvUpObject>();
        if (scr == null)
        {
            Debug.LogError("TeamLvUpPopUI's AddReward's GetComponent is null !!!");
            return;
        }

        scr.Init(type, team_level);
        // Repositions after every add so the grid layout includes the new row.
        grid.Reposition();
    }
}
