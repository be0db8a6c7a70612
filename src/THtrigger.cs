/*
 * Serializable table row for a trigger: a repeat flag, an event, three condition triples and an
 * action with three float parameters.
 */
using System;

[Serializable]
public class THtrigger : ITableHeader
{
    public bool _Repeat;
    public int _Event;
    /// <summary>
    /// Each condition is a type, operator and param triple; a condition left unset reads as zero in
    /// all three.
    /// </summary>
    public int _Condition1Type;
    public int _Condition1Operator;
    public int _Condition1Param;
    public int _Condition2Type;
    public int _Condition2Operator;
    public int _Condition2Param;
    public int _Condition3Type;
    public int _Condition3Operator;
    public int _Condition3Param;
    public int _Action;
    public float _ActionParam1;
    public float _ActionParam2;
    public float _ActionParam3;
}
