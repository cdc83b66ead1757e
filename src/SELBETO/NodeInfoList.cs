/*
 * Serializable description of a node graph kept as a ScriptableObject asset. Each NodeInfo holds
 * an ID, name, type, its parameters as string name/type/value triples, and the IDs of its child
 * nodes. Links between nodes are made by ID, not by object reference.
 */
using System.Collections.Generic;
using UnityEngine;
namespace SELBETO
{
    [System.Serializable]
    public class NodeParameterInfo
    {
        public string FieldName;
        public string FieldType;
        public string FieldValue;
    }
    [System.Serializable]
    public class NodeInfo
    {
        public string ID;
        public string NodeName;
        [SerializeField]
        public string NodeType;
        [SerializeField]
        public List<NodeParameterInfo> FieldList;

        public List<string> ChildrenNodeID;
        /// <summary>
        /// Children start as an empty list, and FieldList keeps the very list that was passed in.
        /// </summary>
        public NodeInfo(string _id, string _nodeName, string _nodeType, List<NodeParameterInfo> _field)
        {
            ID = _id;
            NodeName = _nodeName;
            NodeType = _nodeType;
            FieldList = _field;
            ChildrenNodeID = new List<string>();
        }
    }
    public class NodeInfoList : ScriptableObject
    {
        [SerializeField]
        public List<NodeInfo> NodeList = new List<NodeInfo>();
    }

}
