/// <summary>
/// Field-only holder of a class byte, three uint colours and a level flag.
/// </summary>
public class DnReqCharSecondCreateChar
{
    public byte m_bytClass;
    public uint m_uHairColor;
    public uint m_uEyeColor;
    public uint m_uBodyColor;
    public bool m_bNeedHighestLevel;
}
