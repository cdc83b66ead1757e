/*
 * Keeps an on/off state for each tree button in a static dictionary keyed by view ID, exposed as
 * extension methods on ShowObjectManager. Each method first checks that the ID is in the manager's
 * dicAllView and otherwise does nothing or returns false. Because the dictionary is static, the
 * state lasts for the whole program and is shared by every ShowObjectManager.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace SELBETO
{
    /// <summary>
    /// 观察命令拓展
    /// </summary>
    public static class ShowObjectManagerExtenstion
    {
        /// <summary>
        /// 对象列表按钮的状态字典
        /// </summary>
        private static Dictionary<string, bool> treeBtnSateDic = new Dictionary<string, bool>();
        /// <summary>
        /// 设置树结构对象的拓展
        /// </summary>
        /// <param name="showOMgr"></param>
        /// <param name="_id"></param>
        public static void SetTreeButtionAction(this ShowObjectManager showOMgr, string _id)
        {
            if (showOMgr.dicAllView.ContainsKey(_id))
            {
                IShowObjectView view = showOMgr.dicAllView[_id];
                // The first call for an ID records true, and each later call flips the stored
                // value, so repeated calls give true, false, true.
                if (treeBtnSateDic.ContainsKey(view.ID) == false)
                {
                    treeBtnSateDic.Add(view.ID, true);
                    return;
                }
                bool sate = treeBtnSateDic[view.ID];
                treeBtnSateDic[view.ID] = (sate == true) ? false : true;
            }
        }
        /// <summary>
        /// 树结构对象的初始化面板的时候需要设置的拓展
        /// </summary>
        /// <param name="showOMgr"></param>
        /// <param name="_id"></param>
        public static void InitChildTreeButtionAction(this ShowObjectManager showOMgr, string _id)
        {
            if (showOMgr.dicAllView.ContainsKey(_id))
            {
                IShowObjectView view = showOMgr.dicAllView[_id];
                // Only an entry currently true is reset to false; IDs never toggled stay absent
                // and read as false.
                if (treeBtnSateDic.ContainsKey(view.ID) == true)
                {
                    //父对象隐藏时子对象初始展开为false
                    if (treeBtnSateDic[view.ID] == true)
                    {
                        treeBtnSateDic[view.ID] = false;
                    }
                }
            }
        }

        /// <summary>
        /// 获取树结构的按钮状态
        /// </summary>
        /// <returns></returns>
        public static bool GetTreeButtionAction(this ShowObjectManager showOMgr, string _id)
        {
            if (showOMgr.dicAllView.ContainsKey(_id))
            {
                IShowObjectView view = showOMgr.dicAllView[_id];
                // An ID that was never toggled reads as false, the same as an ID the manager does
                // not know.
                if (treeBtnSateDic.ContainsKey(view.ID))
                {
                    return treeBtnSateDic[view.ID];
                }
                return false;
            }
            else
                return false;
        }
    }
}
