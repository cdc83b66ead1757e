/*
 * Editor-creatable ScriptableObject describing one model. It holds identifier, bundle path, names,
 * summary, type, initial distance, angle and position, plus a list of ModelAsset entries that pair
 * an Id with an Index. The constructor supplies defaults for new assets.
 */
namespace SELBETO.Anatomy
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;


    [Serializable]
    public class ModelAsset
    {
        public string Id;
        public string Index;
    }

    [Serializable]
    [CreateAssetMenu(fileName = "ModelAssets", menuName = "创建模型列表")]
    public class ModelAssetsInfo : ScriptableObject
    {
        public string ModelIdentifier;
        public string BundlePath;
        public bool IsInit = false;

        public string NameCN;
        public string NameEN;
        public string Resume;
        public string ModelType;

        [SerializeField]
        public float InitDis;
        public Vector3 InitAngle;

        public Vector3 Position;
        [SerializeField]
        public List<ModelAsset> ModelAssets;
        
        /// <summary>
        /// When Unity deserializes a saved asset, its stored values replace these defaults:
        /// ModelType "StructureModelData", InitDis 2, and zero angle and position.
        /// </summary>
        public ModelAssetsInfo()
        {
            IsInit = false;
            ModelType = "StructureModelData";
            InitDis = 2;
            InitAngle = Vector3.zero;
            Position = Vector3.zero;
        }
    }
}
