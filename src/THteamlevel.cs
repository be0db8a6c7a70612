/*
 * Serializable table row holding two int values, both zero by default.
 */
using System;

[Serializable]
public class THteamlevel : ITableHeader
{
    public int _Experience;
    public int _RewardKey;
}
