/*
 * On pointer down over this GameObject, dispatches NodeView.EXECUTE with a fixed string through
 * ManagerCenter to AreaCode.Node.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using SELBETO;

public class TestNode: MonoBehaviour
{
    void Start()
    {
        UIEventListener.AddListener(gameObject, SELBETO.EventTriggerType.PointerDown, (item) =>
        {
            ManagerCenter.Dispatch(AreaCode.Node, NodeView.EXECUTE, "测试1");
        });
    }
}
