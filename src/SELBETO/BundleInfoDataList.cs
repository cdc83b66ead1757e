/*
 * Wraps a list of BundleInfoData in a serializable object, because JsonUtility cannot read or
 * write a bare top-level list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
namespace SELBETO
{
    [Serializable]
    public class BundleInfoDataList
    {
        [SerializeField]
        public List<BundleInfoData> BundleInfoDatas = new List<BundleInfoData>();
    }
}
