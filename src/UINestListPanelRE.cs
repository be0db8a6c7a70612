/*
 * List panel that loads the nest node prefab as its item template once, keeping any existing
 * template.
 */
using UnityEngine;

public class UINestListPanelRE : UIListPanel 
{
    protected override void AddProtoItem()
    {
        if (ProtoNode != null)
        {
            return;
        }
        ProtoNode = Singleton<EtResMng>.Instance.Load<GameObject>("UI/NewUI/Common/UINestNodeRE", false);
    }
}
