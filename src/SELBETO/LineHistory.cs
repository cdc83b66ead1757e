/*
 * Keeps strokes in one list split by shownCount: entries before it are visible, and entries from
 * it onward are undone and can come back. AddToPool, UnDo and Redo move that split and activate,
 * deactivate or destroy the GameObjects, while RemoveLastElement and CleanPool change only the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 画线的历史：撤销隐藏最后一笔，重做再显示；撤销后再画新的一笔，被撤销的笔画被销毁
    /// </summary>
    public class LineHistory
    {
        /// <summary>
        /// 一笔
        /// </summary>
        public class Element
        {
            public enum EType
            {
                LINE
            }

            public Transform transform;
            public EType type;
            public int sortingOrder;
        }

        private List<Element> pool = new List<Element>();

        /// <summary>
        /// 显示着的笔画数（pool中此位置之后的是被撤销的）
        /// </summary>
        private int shownCount;

        public void AddToPool(Element _element)
        {
            // Walks down from the end so RemoveAt never shifts an index still to be visited; with
            // 5 entries and shownCount 3, indexes 4 then 3 are destroyed and removed before the
            // new stroke is added.
            for (int i = pool.Count - 1; i >= shownCount; i--)
            {
                if (pool[i].transform != null)
                {
                    GameObject.Destroy(pool[i].transform.gameObject);
                }
                pool.RemoveAt(i);
            }
            pool.Add(_element);
            // The new stroke is visible and nothing is left undone, so in the example shownCount
            // becomes 4.
            shownCount = pool.Count;
        }

        /// <summary>
        /// 去掉最后一笔的记录（物体由调用者销毁）
        /// </summary>
        public void RemoveLastElement()
        {
            if (pool.Count == 0)
            {
                return;
            }
            pool.RemoveAt(pool.Count - 1);
            // Keeps shownCount within the list: with 3 entries all shown, removal leaves 2 and
            // shownCount clamps from 3 to 2; with shownCount 1, it stays 1 because the removed
            // entry was already undone.
            if (shownCount > pool.Count)
            {
                shownCount = pool.Count;
            }
        }

        public void UnDo()
        {
            if (shownCount == 0)
            {
                return;
            }
            // shownCount now indexes the last visible stroke, which gets hidden; 3 shown becomes
            // 2, and index 2 is deactivated.
            shownCount--;
            // A stroke whose object was destroyed elsewhere still counts as undone; only SetActive
            // is skipped.
            if (pool[shownCount].transform != null)
            {
                pool[shownCount].transform.gameObject.SetActive(false);
            }
        }

        public void Redo()
        {
            if (shownCount >= pool.Count)
            {
                return;
            }
            // Index shownCount is the first undone stroke, so it is reactivated before the count
            // grows.
            if (pool[shownCount].transform != null)
            {
                pool[shownCount].transform.gameObject.SetActive(true);
            }
            shownCount++;
        }

        /// <summary>
        /// 清空记录（物体由调用者销毁）
        /// </summary>
        public void CleanPool()
        {
            pool.Clear();
            shownCount = 0;
        }
    }
}
