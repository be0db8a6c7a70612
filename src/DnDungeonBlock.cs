/*
 * Represents one grid cell of a generated dungeon, and once a frame asks DnRandomDungeon whether
 * its cell is a working block. The answer switches the props on or off and, when it changes, shows
 * or hides the walls whose names SetHideWallInfo stored. SetBlockInfo must supply the cell first,
 * or the query uses (-1, -1).
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class DnDungeonBlock : MonoBehaviour, IDnDungeonElement
{
    public int ClassID { get; set; }
    public int RotationAngle { get; set; }
    public bool visibleWall { get; set; }

    private List<string> m_ListCameraHideWallName;
    private List<string> m_ListCurrentHideWallName;
    public DnEventMng eventMng { get; set; }

    private void Update()
    {
        bool bVisible2 = Singleton<DnRandomDungeon>.Instance.IsWorkingBlock(m_Position.x, m_Position.y);
        // visibleWall is the inverse of the working state, and the wall call runs only when that
        // value flips, not every frame.
        if (visibleWall != !bVisible2)
        {
            visibleWall = !bVisible2;
            DnRandomDungeon.VisibleEWSNWall(gameObject, m_ListCurrentHideWallName, visibleWall);
        }

        // The enableProp setter returns early when the state is unchanged, so assigning it every
        // frame is cheap.
        enableProp = bVisible2;
    }

    private GameObject rootProp;
    private Transform cachedTransform;

    private IVector2 m_Position = new IVector2(-1, -1);
    public List<long> listTroopUnique = new List<long>();
    List<DnProp> listChildProp = new List<DnProp>();

    void Awake()
    {
        eventMng = GetComponent<DnEventMng>();
        visibleWall = true;

        // Children are gathered only once here, so props added later are not tracked. A child
        // without a DnProp adds a null entry, which the setter skips.
        rootProp = SundriesFunc.FindChildObject(gameObject, "Prop");
        int childCount = rootProp.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            listChildProp.Add(rootProp.transform.GetChild(i).gameObject.GetComponent<DnProp>());
        }
    }

    public List<long> GetTroopList()
    {
        return listTroopUnique;
    }

    public bool enableProp
    {
        get
        {
            return rootProp.active;
        }
        set
        {
            if (rootProp.active == value)
                return;

            rootProp.active = value;

            // Only props flagged isVisibleProp follow the root's state; the others keep whatever
            // state they already have.
            foreach (var prop in listChildProp)
            {
                if (prop == null)
                    continue;

                if (!prop.isVisibleProp)
                    continue;

                prop.gameObject.SetActiveRecursively(value);
            }
        }
    }

    public Transform trans
    {
        get
        {
            // The transform lookup is cached on first use and reused after that.
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }

            return cachedTransform;
        }
    }

    Vector2 pos4Mag = new Vector2();
    public void CheckBlockDistance()
    {
        if (DnActor.s_LocalActor == null)
            return;

        // Only the horizontal XZ offset counts, so height differences are ignored.
        pos4Mag.x = transform.position.x - DnActor.s_LocalActor.trans.position.x;
        pos4Mag.y = transform.position.z - DnActor.s_LocalActor.trans.position.z;

        // The squared distance is compared with BlockSizeStatic as it stands; an offset of (3, 4)
        // gives 25 and stays active only if BlockSizeStatic exceeds 25. Once inactive, this
        // object's Update stops running.
        gameObject.SetActive(pos4Mag.sqrMagnitude < DnRandomDungeon.BlockSizeStatic);
    }

    public void SetBlockInfo(int x, int y)
    {
        m_Position.x = x;
        m_Position.y = y;
    }

    public IVector2 GetBlockPos()
    {
        return m_Position;
    }

    public void SetHideWallInfo(List<string> ListCameraWallInfo, int nAngle)
    {
        m_ListCameraHideWallName = ListCameraWallInfo;
        // The camera list is kept, and the current list is that list rotated by nAngle with no
        // flip.
        m_ListCurrentHideWallName = DnRandomDungeon.RotationEWSN(m_ListCameraHideWallName, nAngle, false);
    }
}
