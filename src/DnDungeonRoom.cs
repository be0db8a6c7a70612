/*
 * Represents a rectangular room spanning several grid cells. It records the room's origin and
 * size, its props, its troop ids and its wall names, which are rotated and optionally flipped.
 * Unlike the block, it has no Update, so enableProp and its walls are driven from outside.
 * CheckBlockDistance widens the activity range by the room's larger side.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class DnDungeonRoom : MonoBehaviour, IDnDungeonElement
{
    public int ClassID { get; set; }
    public int RotationAngle { get; set; }
    public bool visibleWall { get; set; }

    private List<string> m_ListCameraHideWallName;
    private List<string> m_ListCurrentHideWallName;
    public bool IsLastRoom { get; set; }
    public DnEventMng eventMng { get; set; }

    GameObject rootProp;

    IVector2 m_Position = new IVector2(-1, -1);
    IVector2 m_Size = new IVector2(0, 0);
    public List<long> listTroopUnique = new List<long>();

    List<DnProp> listChildProp = new List<DnProp>();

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

    void Awake()
    {
        eventMng = GetComponent<DnEventMng>();
        visibleWall = true;
        
        rootProp = SundriesFunc.FindChildObject(gameObject, "Prop");
        // When the Prop child is missing, a message is logged and listChildProp stays empty.
        if (rootProp == null)
        {
            Debug.Log("rootProp is null, Check this line");
            return;
        }
        
        
        for (int i = 0; i < rootProp.transform.GetChildCount(); ++i)
        {
            listChildProp.Add(rootProp.transform.GetChild(i).gameObject.GetComponent<DnProp>());
        }
    }

    Vector2 pos4Mag = new Vector2();
    /// <summary>
    /// This holds int.MaxValue until SetRoomInfo replaces it with the larger side of the room.
    /// </summary>
    int roomSize = int.MaxValue;
    public void CheckBlockDistance()
    {
        if (DnActor.s_LocalActor == null)
            return;

        pos4Mag.x = transform.position.x - DnActor.s_LocalActor.trans.position.x;
        pos4Mag.y = transform.position.z - DnActor.s_LocalActor.trans.position.z;

        // The threshold grows linearly with roomSize even though the distance is squared; a 3x2
        // room allows three times BlockSizeStatic.
        gameObject.SetActive(pos4Mag.sqrMagnitude < DnRandomDungeon.BlockSizeStatic * roomSize);
    }

    public IVector2 GetRoomPos()
    {
        return m_Position;
    }

    public IVector2 GetRoomSize()
    {
        return m_Size;
    }

    public void SetRoomInfo(int x, int y, int nWidth, int nHeight)
    {
        m_Position.x = x;
        m_Position.y = y;
        m_Size.x = nWidth;
        m_Size.y = nHeight;

        // For example, a width of 3 and a height of 2 give a roomSize of 3.
        roomSize = Mathf.Max(m_Size.x, m_Size.y);
    }

    public void SetHideWallInfo(List<string> ListCameraWallInfo, int nAngle, bool bFlip = false)
    {
        m_ListCameraHideWallName = ListCameraWallInfo;
        // bFlip is passed to RotationEWSN; callers that omit it get the same unflipped result as a
        // block.
        m_ListCurrentHideWallName = DnRandomDungeon.RotationEWSN(m_ListCameraHideWallName, nAngle, bFlip);
    }

    public bool IsInside(int x, int y)
    {
        // The range is half-open: origin (2, 5) with size (3, 2) covers x from 2 to 4 and y from 5
        // to 6, so (5, 5) returns false.
        if ((x >= m_Position.x && x < (m_Position.x + m_Size.x)) &&
            (y >= m_Position.y && y < (m_Position.y + m_Size.y))
            )
        {
            return true;
        }

        return false;
    }
}
