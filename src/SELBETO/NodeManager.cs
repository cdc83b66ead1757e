/*
 * Holds two registries: message listeners keyed by a string ID, which Dispatch calls in
 * registration order, and behaviour trees keyed by an ID. Added trees only go into nodeTreeList.
 * StartRunNode copies that list into runNodeTreeList, and LateUpdate ticks each tree in it once
 * per frame, so trees added after StartRunNode wait for the next call. It also fetches scene
 * objects through SceneObjctManager and forwards cross-module messages to ManagerCenter.
 */
using SELBETO;
using SELBETO.Flow;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
        public class NodeManager : MonoSingleton<NodeManager>
        {
                /// <summary>
                /// Maps a message ID to its listeners. The same node can be registered twice and is
                /// then executed twice per Dispatch.
                /// </summary>
                Dictionary<string, List<IMessageNode>> dict = new Dictionary<string, List<IMessageNode>>();


                //节点对应的树
                private Dictionary<string, IBaseNode> dicNodeTree = new Dictionary<string, IBaseNode>();
                /// <summary>
                /// Trees added, in insertion order. StartRunNode copies from
                /// this list.
                /// </summary>
                List<IBaseNode> nodeTreeList = new List<IBaseNode>();

                /// <summary>
                /// The trees ticked by LateUpdate. Only StartRunNode, RemoveNodeTree,
                /// RemoveAllNodeTree and Clear change this list.
                /// </summary>
                List<IBaseNode> runNodeTreeList = new List<IBaseNode>();

                private void LateUpdate()
                {

                        if (null == runNodeTreeList || runNodeTreeList.Count <= 0) {
                                return;
                        }

                        // Runs after every Update of the frame and ticks the trees in the order
                        // they were added.
                        for (int i = 0; i < runNodeTreeList.Count; i++) {

                                NodeState state = runNodeTreeList[i].Tick();
                        }

                }

                public void StartRunNode()
                {
                        // Clearing first makes repeated calls replace the snapshot instead of
                        // ticking a tree twice.
                        runNodeTreeList.Clear();
                        for (int i = 0; i < nodeTreeList.Count; i++) {
                                runNodeTreeList.Add(nodeTreeList[i]);
                        }
                }


                public void Clear()
                {
                        // Drops every tree and listener without calling Dispose, unlike
                        // RemoveAllNodeTree.
                        runNodeTreeList.Clear();
                        nodeTreeList.Clear();
                        dict.Clear();
                        dicNodeTree.Clear();
                }


                public void RegistListener(string _msgID, IMessageNode _iMsgNode)
                {
                        List<IMessageNode> list = null;
                        // The first registration for an ID creates its list.
                        if (!dict.ContainsKey(_msgID)) {
                                list = new List<IMessageNode>();
                                list.Add(_iMsgNode);
                                dict.Add(_msgID, list);
                        }
                        else {
                                list = dict[_msgID];
                                list.Add(_iMsgNode);
                        }
                }

                public void RemoveListener(string _msgID)
                {
                        if (!dict.ContainsKey(_msgID)) {
                                return;
                        }

                        // Removes every listener for the ID at once.
                        dict.Remove(_msgID);
                }

                public void RemoveListener(string _msgID, IMessageNode _iMsgNode)
                {
                        if (!dict.ContainsKey(_msgID)) {
                                return;
                        }

                        List<IMessageNode> ls = dict[_msgID];
                        // With one listener left, the ID's entry goes away, so a later Dispatch
                        // for it only logs. Otherwise List.Remove drops the first matching entry.
                        if (ls.Count == 1) {
                                bool result = dict.Remove(_msgID);
                        }
                        else {
                                ls.Remove(_iMsgNode);
                        }
                }

                public void Dispatch(string _msgID, object _data = null)
                {
                        // An ID with no listeners is logged and ignored. _data reaches each
                        // listener's Excute unchanged and is null by default.
                        if (!dict.ContainsKey(_msgID)) {
                                Debug.Log("没有侦听:" + _msgID);
                                return;
                        }

                        List<IMessageNode> ls = dict[_msgID];


                        for (int i = 0; i < ls.Count; i++) {
                                ls[i].Excute(_data);
                        }
                }


                public T GetClassObject<T>(string _id) where T : class
                {

                        // GetObject yields a GameObject, so the cast succeeds only when T is
                        // GameObject or a type it derives from; GetClassObject<Transform> returns
                        // null.
                        object obj = SceneObjctManager.Instance.GetObject(_id);

                        if (null == obj) {
                                return null;
                        }

                        return obj as T;
                }
                /// <summary>
                /// Does the same lookup and cast as GetClassObject and also logs the cast result.
                /// </summary>
                public T GetSceneObject<T>(string _id) where T : UnityEngine.Object
                {
                        object obj = SceneObjctManager.Instance.GetObject(_id);
                        if (null == obj) {
                                return null;
                        }
                        Debug.Log(obj as T);

                        return obj as T;
                }


                /// <summary>
                /// Builds a tree from the NodeInfoList resource named _id.
                /// </summary>
                public void AddNodeTree(string _id)
                {


                        List<IBaseNode> listRoot = null;
                        // A repeated ID is logged and ignored, and the tree already registered is
                        // kept.
                        if (true == dicNodeTree.ContainsKey(_id)) {
                                Debug.Log("添加重复行为树" + _id);
                                return;
                        }
                        listRoot = NodeUtil.CreateNodes(Resources.Load<NodeInfoList>(_id));

                        // SetNodeList runs on every composite node once all nodes of the asset
                        // exist.
                        foreach (IBaseNode n in listRoot) {
                                CompositeNode com = n as CompositeNode;
                                if (null != com) {
                                        com.SetNodeList();
                                }
                        }

                        // Element 0 is taken as the root, so the asset must yield at least one
                        // node. The tree is not ticked until StartRunNode runs.
                        IBaseNode node = listRoot[0];
                        dicNodeTree.Add(_id, node);
                        nodeTreeList.Add(node);
                }

                /// <summary>
                /// Registers an already built tree under _id, with the same duplicate rule.
                /// </summary>
                public void AddNodeTree(string _id, IBaseNode _baseNode)
                {
                        if (true == dicNodeTree.ContainsKey(_id)) {
                                Debug.Log("添加重复行为树" + _id);
                                return;
                        }

                        dicNodeTree.Add(_id, _baseNode);
                        nodeTreeList.Add(_baseNode);

                }

                public void RemoveNodeTree(string _id)
                {
                        if (dicNodeTree.ContainsKey(_id)) {
                                // The root leaves both lists before Dispose, so LateUpdate stops
                                // ticking it before it is disposed. Unknown IDs do nothing.
                                bool result = nodeTreeList.Remove(dicNodeTree[_id]);
                                runNodeTreeList.Remove(dicNodeTree[_id]);

                                dicNodeTree[_id].Dispose();
                                result = dicNodeTree.Remove(_id);
                        }
                }

                /// <summary>
                /// Disposes only the trees held in nodeTreeList.
                /// </summary>
                public void RemoveAllNodeTree()
                {
                        for (int i = 0; i < nodeTreeList.Count; i++) {
                                nodeTreeList[i].Dispose();
                        }

                        // All three collections are emptied after disposal, and the listener
                        // registry is left as it is.
                        runNodeTreeList.Clear();
                        nodeTreeList.Clear();
                        dicNodeTree.Clear();
                }


                /// <summary>
                /// Returns the root registered under _id, or null.
                /// </summary>
                public IBaseNode GetNode(string _id)
                {
                        if (dicNodeTree.ContainsKey(_id)) {
                                return dicNodeTree[_id];
                        }


                        return null;
                }


                public void SendMessage(int areaCode, string _eventCode, object _data = null)
                {
                        ManagerCenter.Dispatch(areaCode, _eventCode, _data);//这里跨模块通信
                }
        }
}
