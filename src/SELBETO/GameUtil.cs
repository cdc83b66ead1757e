/*
 * Collects the active scene objects that carry a given tag and makes sure each has an
 * ObjectControlBase component before returning them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    public class GameUtil
    {
        /// <summary>
        /// 根据Tag查找对象列表
        /// </summary>
        /// <param name="_tagName">标签名</param>
        /// <returns></returns>
        public static List<GameObject> GetObjectListByTag(string _tagName)
        {
            List<GameObject> objList = new List<GameObject>();

            GameObject[] objArr = GameObject.FindGameObjectsWithTag(_tagName);
            // No match yields null rather than an empty list, so callers must check for null.
            if (objArr.Length == 0)
                return null;
            for (int i = 0; i < objArr.Length; i++)
            {
                if (objList.Contains(objArr[i]))
                {
                    Debug.Log("object exist in list>>>>>>>>" + objArr[i].name);
                    continue;
                }
                // The component is added to the scene object itself, so this lookup changes the
                // scene as a side effect.
                if (objArr[i].GetComponent<ObjectControlBase>() == null)
                {
                    ObjectControlBase objConBase = objArr[i].AddComponent<ObjectControlBase>();
                }
                objList.Add(objArr[i]);

            }
            return objList;
        }
    }
}
