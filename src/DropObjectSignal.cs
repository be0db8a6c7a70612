/*
 * Field-less type returned by the factory for the "DropObject" name.
 */
using UnityEngine;

public class DropObjectSignal : ISignalStructure
{

}
