/*
 * Turns node configuration into live flow nodes in two passes. Each distinct node ID gets a new
 * GameObject carrying a component of the configured type, and that component's fields are filled
 * by reflection from the configured string values. A second pass links composite nodes to their
 * children by ID. The remaining helpers parse vector text, find scene objects by name, and load
 * audio clips and textures, trying a shared loader first and falling back to Resources.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using DG.Tweening;

namespace SELBETO.Flow
{
	public class NodeUtil
	{
		/// <summary>
		/// 根据配置创建流程节点
		/// </summary>
		public static List<IBaseNode> CreateNodes(NodeInfoList _nodeInfoList)
		{
			Dictionary<string,NodeInfo> allNodeInfo = new Dictionary<string, NodeInfo>();
			List<IBaseNode> nodesList = new List<IBaseNode>();

			// Entries are de-duplicated by ID, and only the first NodeInfo with a given ID is
			// kept, so each ID yields exactly one node.
			for(int i=0; i<_nodeInfoList.NodeList.Count;i++)
			{
				NodeInfo ni = _nodeInfoList.NodeList[i];
				if(!allNodeInfo.ContainsKey(ni.ID))
				{
					allNodeInfo.Add(ni.ID, ni);
				}
			}
			Dictionary<string,IBaseNode> allNodes = new Dictionary<string, IBaseNode>();
            //1.根据配置的流程创建节点(Clone)
            foreach (KeyValuePair<string, NodeInfo> tmpKV in allNodeInfo)
            {
                if (!allNodes.ContainsKey(tmpKV.Value.ID))
                {
                    NodeInfo tmpNi = tmpKV.Value;
                    GameObject go = new GameObject(tmpNi.NodeName);
                    // NodeType has to be a type name that Type.GetType can resolve from here, and
                    // that type must be a Component implementing IBaseNode for the cast to give a
                    // usable node.
                    IBaseNode tmpNode = go.AddComponent(System.Type.GetType(tmpNi.NodeType)) as IBaseNode;
                    nodesList.Add(tmpNode);
                    //示例化参数
                    List<NodeParameterInfo> tmpparameterInfos = tmpKV.Value.FieldList;
                    if (tmpparameterInfos.Count > 0)
                    {
                        Dictionary<string, object> parameters = new Dictionary<string, object>();

                        foreach (NodeParameterInfo pi in tmpparameterInfos)
                        {
                            // If a field name is repeated in the configuration, the first value
                            // wins.
                            if (!parameters.ContainsKey(pi.FieldName))
                            {
                                parameters.Add(pi.FieldName, pi.FieldValue);
                            }
                        }
                        // Instance fields, public and non-public, are matched by exact name.
                        // Private fields declared on base classes are not returned by GetFields,
                        // and fields whose type is not listed below keep their defaults.
                        FieldInfo[] fs = System.Type.GetType(tmpKV.Value.NodeType).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        for (int inf = 0; inf < fs.Length; inf++)
                        {
                            FieldInfo fi = fs[inf];
                            if (parameters.ContainsKey(fi.Name))
                            {
                                // Every value is converted back to text and then parsed for the
                                // field's type, so malformed text such as "abc" for an int field
                                // makes Parse throw.
                                string value = parameters[fi.Name].ToString();
                                Debug.Log(fi.FieldType + " : " + value);
                                if (fi.FieldType == typeof(string))
                                {
                                    fi.SetValue(tmpNode, value);
                                }
                                else if (fi.FieldType == typeof(int))
                                {
                                    int tmpValue = int.Parse(value);
                                    fi.SetValue(tmpNode, tmpValue);
                                    Debug.Log(tmpValue);
                                }
                                else if (fi.FieldType == typeof(float))
                                {
                                    float tmpValue = float.Parse(value);
                                    fi.SetValue(tmpNode, tmpValue);
                                }
                                else if (fi.FieldType == typeof(Vector3))
                                {
                                    // For example "(1,2,3)" becomes Vector3(1,2,3).
                                    Vector3 tmpValue = ParseVector3(value);
                                    fi.SetValue(tmpNode, tmpValue);
                                }
                                else if (fi.FieldType == typeof(double))
                                {

                                    double tmpValue = double.Parse(value);
                                    fi.SetValue(tmpNode, tmpValue);
                                }
                                else if (fi.FieldType == typeof(bool))
                                {
                                    bool s = bool.Parse(value);
                                    fi.SetValue(tmpNode, s);
                                }
                                else if (fi.FieldType == typeof(Transform))
                                {
                                    GameObject target = GameObject.Find(value);
                                    if (target == null)
                                    {
                                        Debug.LogError(value + "不存在:");
                                        // The break leaves the whole field loop, so no later field
                                        // of this node is assigned once a named object is missing.
                                        break;
                                    }
                                    fi.SetValue(tmpNode, target.transform);
                                }
                                else if (fi.FieldType == typeof(GameObject))
                                {
                                    GameObject target = GameObject.Find(value);
                                    if (target == null)
                                    {
                                        Debug.LogError(value + "不存在:");
                                        break;
                                    }
                                    fi.SetValue(tmpNode, target);
                                }
                                else if (fi.FieldType == typeof(Ease))
                                {
                                    // Enum.Parse accepts a member name (case-sensitive) or numeric
                                    // text.
                                    Ease value1 = (Ease)Enum.Parse(typeof(Ease), value);
                                    fi.SetValue(tmpNode, value1);
                                }
                                else if(fi.FieldType == typeof(AreaCode))
                                {
                                    AreaCode value1 = (AreaCode)Enum.Parse(typeof(AreaCode), value);
                                    fi.SetValue(tmpNode, value1);
                                }
                            }
                        }
                    }

                    tmpNode.ID = tmpNi.ID;
                    // The ID is the key the linking pass uses to resolve ChildrenNodeID entries.
                    allNodes.Add(tmpNi.ID, tmpNode);
                }
            }
            //2.设置节点之间的连接关系(根据每个节点的子列表设置)
            foreach(KeyValuePair<string,IBaseNode> KV in allNodes)
			{
				NodeInfo _info = allNodeInfo[KV.Key];
				// Only types strictly derived from CompositeNode receive children, in the order
				// their IDs are listed. A child ID with no created node makes the dictionary
				// indexer throw KeyNotFoundException.
				if(System.Type.GetType(_info.NodeType).IsSubclassOf(typeof(CompositeNode)))
				{
					CompositeNode cNode = KV.Value as CompositeNode;
					foreach(string cID in _info.ChildrenNodeID)
					{
						cNode.AddChild(allNodes[cID]);
					}
				}
			}

            return nodesList;
		}


		public static Vector3 ParseVector3(string _v)
		{
			// The parentheses are stripped, the text is split on commas, and the first three parts
			// are parsed. Text with fewer than three parts throws IndexOutOfRangeException.
			string newStr = _v.Replace("(","").Replace(")","");
			string[] strs = newStr.Split(',');
			return new Vector3(float.Parse(strs[0]),float.Parse(strs[1]),float.Parse(strs[2]));
		}

		public static GameObject FindObject(string _name)
		{
            if (string.IsNullOrEmpty(_name))
            {
                return null;
            }
            // Only active objects tagged "Untagged" are searched, and the first one whose name
            // matches exactly is returned. Null or empty names return null without searching.
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Untagged");
			for(int i=0; i<gos.Length; i++)
			{
				if(gos[i].name == _name)
				{
					return gos[i];
				}
			}
			return null;
		}

        public static AudioClip GetAudioClip(string _path)
        {
            AudioClip clip = null;
            if(string.IsNullOrEmpty(_path))
            {
                return null;
            }
            // The AudioManager cache is tried first, then Resources.Load on the same path. The
            // result is null if neither finds the clip.
            clip = AudioManager.Instance.GetAudioClip(_path);
            if (clip != null)
                return clip;
            clip = Resources.Load<AudioClip>(_path);
            return clip;
        }

        public static Texture GetTexture(string _path)
        {
            Texture tex = null;
            if (string.IsNullOrEmpty(_path))
            {
                return null;
            }
            // The IResLoad service registered in SimpleContext is asked first, with Resources.Load
            // on the same path as the fallback.
            tex = SimpleContext.Get<IResLoad>().LoadAsset<Texture>(_path);
            if (tex != null)
                return tex;
            tex = Resources.Load<Texture>(_path);
            return tex;
        }
    }
}
