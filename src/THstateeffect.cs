/*
 * Holds one serializable table row of int, float and string fields; the string fields start as
 * empty strings rather than null.
 */
using System;

[Serializable]
public class THstateeffect : ITableHeader
{
    public int _Description;
    /// <summary>
    /// 아이템 효과
    /// </summary>
    public int _ItemStateDescription;
    public int _ItemAffixName;
    public float _ValueExchangeAbs;
    public float _ValueExchangePer;
    public string _Effect = string.Empty;
    public string _EffectObject = string.Empty;
    public string _FarmEffectIcon = string.Empty;
}
