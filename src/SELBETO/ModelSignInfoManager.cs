/*
 * Keeps sign labels attached to scene transforms and ticks them every frame. Show builds one
 * ISignLabel per entry of a SignLabelInfo, creating each from the type name in its Type field, and
 * stores the labels both per transform and in one flat list. Update walks the flat list, and Hide
 * disposes a transform's labels and removes them from both collections.
 */
using SELBETO;
using System.Collections.Generic;
using UnityEngine;


namespace SELBETO
{
    public class ModelSignInfoManager : MonoSingleton<ModelSignInfoManager>
    {

        public List<string> objs = new List<string>();
        [SerializeField]
        public SimpleList<ISignLabel> signLabelList;
        /// <summary>
        /// Maps each transform to the labels built for it, so a transform holds at most one label
        /// set.
        /// </summary>
        Dictionary<Transform,SimpleList<ISignLabel>> dicSignLabel;
        public override void OnCreate()
        {
            base.OnCreate();
            signLabelList = new SimpleList<ISignLabel>();
            dicSignLabel = new Dictionary<Transform,SimpleList<ISignLabel>>();
        }

        private void Update()
        {
            // objs is rebuilt from scratch each frame, so it always lists the IDs of the labels
            // that are currently alive.
            objs.Clear();
            for (int i = 0; i < signLabelList.Count; i++)
            {
                objs.Add(signLabelList[i].ID);
                signLabelList[i].OnUpdate();
            }
        }
        /// <summary>
        /// 显示标签
        /// </summary>
        /// <param name="_trans"></param>
        /// <param name="_info"></param>
        public void Show(Transform _trans,SignLabelInfo _info)
        {
            // A transform that already has labels is left as it is, so calling Show twice does not
            // duplicate them.
            if (!dicSignLabel.ContainsKey(_trans))
            {
                SimpleList<ISignLabel> list = new SimpleList<ISignLabel>();
                for (int i = 0; i < _info.SignLabelList.Count; i++)
                {
                    // Every entry reuses the same _info.Type, so all labels of one transform share
                    // a single class.
                    ISignLabel isl = System.Activator.CreateInstance(System.Type.GetType(_info.Type)) as ISignLabel;
                    isl.OnInit(_trans,_info .SignLabelList [i]);
                    list.Add(isl);
                    signLabelList.Add(isl);
                }
                dicSignLabel.Add(_trans, list);
            }
        }
        /// <summary>
        /// 隐藏只要是同一个物体是会达到 的效果
        /// </summary>
        /// <param name="_trans"></param>
        public void Hide(Transform _trans)
        {
            if (dicSignLabel.ContainsKey(_trans))
            {
                SimpleList<ISignLabel> list = dicSignLabel[_trans];
                for (int i = 0; i < list.Count; i++)
                {
                    // Each label is taken out of the per-frame list before it is disposed, so
                    // Update never ticks a disposed label.
                    if (signLabelList.Contains(list[i]))
                    {
                        signLabelList.Remove(list[i]);
                    }
                    list[i].Dispose();
                    list[i] = null;
                }
                list.Clear();
                dicSignLabel.Remove(_trans);
            }
        }

        /// <summary>
        /// 移除 不再显示
        /// </summary>
        /// <param name="_trans"></param>
        public void Remove(Transform _trans)
        {
            if (dicSignLabel.ContainsKey(_trans))
            {
                Hide(_trans);
            }
        }
    }
}
