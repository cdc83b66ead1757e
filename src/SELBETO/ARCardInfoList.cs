/*
 * Serializable data for AR cards: each entry pairs an image name and path with a model name and
 * path, an image type and a local position, rotation and scale, with scale starting at 1. The
 * ScriptableObject asset keeps all entries in one list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    [System.Serializable]
    public class ARVector3 
    {
        public float x;
        public float y;
        public float z;
    }

    [System.Serializable]
    public class ARTransfrom
    {
        public ARVector3 localPosition;
        public ARVector3 localEulerAngles;
        public float scale = 1;
    }

    [System.Serializable]
    public class ARCardInfo
    {
        public string imageName;
        public string imagePath;
        public string modelName;
        public string modelPath;
        public int imageType;
        public ARTransfrom transform;
    }

    public class ARCardInfoList : ScriptableObject
    {
        [SerializeField]
        public List<ARCardInfo> arCardInfoList = new List<ARCardInfo>();
    }
}
