/*
 * Holds model data loaded from JSON files. GetData reads a file through the IFileOperation service
 * and parses it with JsonUtility. ReadModelData keeps one displayed model, and ReadModelDetailData
 * loads a list of model descriptions and indexes it by ID. Models can also be registered in memory
 * under an ID and, when they carry one, under their Index, and RegistModelData and RemoveModelData
 * keep both dictionaries in step. GetModelDetailInfoName and GetModelDetailInfo need
 * ReadModelDetailData to have succeeded first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 模型数据
    /// </summary>
    public class ModelDataHandle : IDisposable
    {
        /// <summary>
        /// 所有的ID和数据
        /// </summary>
        private Dictionary<string, ModelData> dicModelData;

        /// <summary>
        /// 所有的Index和数据
        /// </summary>
        private Dictionary<string, ModelData> dicModelDataByIndex;

        /// <summary>
        /// ModelData
        /// </summary>
        private ModelData mModelData;//for单模型  
        /// <summary>
        /// 模型描述ID和数据
        /// </summary>
        private Dictionary<string, ModelInfo> dicModelInfoData;
        /// <summary>
        /// 模型数据
        /// </summary>
        private ModelInfoData mModelDetailData;

        /// <summary>
        /// dicModelInfoData is not created here; it only exists after ReadModelDetailData loads
        /// data.
        /// </summary>
        public ModelDataHandle()
        {
            this.dicModelDataByIndex = new Dictionary<string, ModelData>();
            this.dicModelData = new Dictionary<string, ModelData>();
        }

        /// <summary>
        /// Unlike Clear, Dispose also nulls the ID dictionary, so Clear, RegistModelData,
        /// RemoveModelData and GetModelData throw if called afterwards; the description dictionary
        /// is left as it is.
        /// </summary>
        public void Dispose()
        {
            mModelData = null;
            this.dicModelDataByIndex.Clear();
            this.dicModelData.Clear();
            this.dicModelData = null;
            this.mModelDetailData = null;
        }
        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            // Clear empties the registered models and the displayed model but keeps the loaded
            // model descriptions.
            this.dicModelDataByIndex.Clear();
            this.dicModelData.Clear();
            mModelData = null;
        }

        #region 共用方法
        /// <summary>
        /// 从本地文件读取数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_path"></param>
        /// <returns></returns>
        public T GetData<T>(string _path) where T : class
        {
            // An empty path returns null without touching the file service; a null path throws
            // here on Length.
            if (_path.Length == 0)
                return default(T);

            // SimpleContext.Get resolves the file-reading service; a null or empty result counts
            // as missing data and gives null.
            string tmpStr = SimpleContext.Get<IFileOperation>().ReadFile(_path);
            if (tmpStr == null || tmpStr == "")
                return default(T);
            string json = tmpStr;
            // Surrounding whitespace is trimmed before parsing, and JsonUtility fills a new T from
            // the matching JSON fields.
            T ret = JsonUtility.FromJson<T>(json.Trim());
            return ret;
        }
        #endregion 共用方法

        #region 显示的模型数据
        //the data from JSON
        /// <summary>
        /// 展示的模型
        /// </summary>
        public ModelData ModelData
        {
            get { return this.mModelData; }
            set { this.mModelData = value; }
        }
        /// <summary>
        /// 读取展示的模型数据
        /// </summary>
        /// <param name="_path"></param>
        /// <returns></returns>
        public ModelData ReadModelData(string _path)
        {
            // The result replaces the current model even when loading fails, in which case
            // ModelData becomes null.
            this.mModelData = GetData<ModelData>(_path);
            return this.mModelData;
        }
        #endregion 显示的模型数据

        #region 多模型操作

        /// <summary>
        /// 注册多模型数据
        /// </summary>
        /// <param name="_id"></param>
        /// <param name="_data"></param>
        public void RegistModelData(string _id, ModelData _data)
        {
            // A duplicate ID is logged and ignored, leaving the first registration in place.
            if (dicModelData.ContainsKey(_id))
            {
                Debug.LogError("ID已经存在：" + _id);
                return;
            }
            // Data with no Index can only be reached by ID. Dictionary.Add throws if that Index is
            // already present, and it does so before the ID entry is added, so the model is then
            // not registered at all.
            if (!string.IsNullOrEmpty(_data.Index))
                this.dicModelDataByIndex.Add(_data.Index, _data);

            this.dicModelData.Add(_id, _data);
        }
        /// <summary>
        /// 删除多模型数据
        /// </summary>
        /// <param name="_id"></param>
        public void RemoveModelData(string _id)
        {
            // The by-index entry of the removed data is dropped together with the by-ID entry.
            if (!this.dicModelData.ContainsKey(_id))
            {
                Debug.LogError("ID不存在：" + _id);
                return;
            }
            // Drop the by-index entry only if it still points to this data.
            ModelData tempData = this.dicModelData[_id];
            if (!string.IsNullOrEmpty(tempData.Index) && this.dicModelDataByIndex.ContainsKey(tempData.Index) && this.dicModelDataByIndex[tempData.Index] == tempData)
                this.dicModelDataByIndex.Remove(tempData.Index);
            this.dicModelData.Remove(_id);
        }
        /// <summary>
        /// 通过ID获得多模型数据
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public ModelData GetModelData(string _id)
        {
            ModelData tempData = null;
            if (this.dicModelData.ContainsKey(_id))
            {
                tempData = this.dicModelData[_id];
            }
            return tempData;
        }

        /// <summary>
        /// 通过Index获得多模型数据
        /// </summary>
        /// <param name="_index"></param>
        /// <returns></returns>
        public ModelData GetModelDataByIndex(string _index)
        {
            ModelData tempData = null;
            if (this.dicModelDataByIndex.ContainsKey(_index))
            {
                tempData = this.dicModelDataByIndex[_index];
            }
            return tempData;
        }


        /// <summary>
        /// 通过Index获得ID
        /// </summary>
        /// <param name="_index"></param>
        /// <returns></returns>
        public string GetIDByIndex(string _index)
        {
            // Unlike GetModelDataByIndex, an unknown index throws KeyNotFoundException instead of
            // returning null.
            return this.dicModelDataByIndex[_index].ID;
        }
        #endregion 多模型操作

        #region 模型展示Info
        /// <summary>
        /// 模型信息
        /// </summary>
        public ModelInfoData ModelDetailData
        {
            get { return this.mModelDetailData; }
        }
        /// <summary>
        /// 读取模型数据
        /// </summary>
        /// <param name="_path"></param>
        /// <returns></returns>
        public ModelInfoData ReadModelDetailData(string _path)
        {
            // A failed read leaves dicModelInfoData untouched, still holding the previous
            // descriptions or null.
            this.mModelDetailData = this.GetData<ModelInfoData>(_path);
            if (this.mModelDetailData != null)
            {
                this.dicModelInfoData = new Dictionary<string, ModelInfo>();
                for (int i = 0; i < this.mModelDetailData.ModelInfoList.Count; ++i)
                {
                    ModelInfo model = this.mModelDetailData.ModelInfoList[i];
                    // For duplicate IDs the first entry is kept and later ones are only logged, so
                    // lookups by ID see the earliest.
                    if (dicModelInfoData.ContainsKey(model.ID))
                    {
                        Debug.LogError("模型信息里的ID已经存在：" + model.ID);
                    }
                    else
                    {
                        dicModelInfoData.Add(model.ID, model);
                    }
                }
            }
            return this.mModelDetailData;
        }

        /// <summary>
        /// 通过ID获得模型描述中的名字
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public string GetModelDetailInfoName(string _id)
        {
            string info = "";
            // An unknown ID logs a warning and returns an empty string; if no descriptions were
            // ever loaded, dicModelInfoData is null and this throws.
            if (this.dicModelInfoData.ContainsKey(_id))
            {
                info = this.dicModelInfoData[_id].Name;
            }
            else
            {
                Debug.LogWarning("模型信息，没有此ObjectID：" + _id);
            }
            return info;
        }

        /// <summary>
        /// 通过ID获得模型描述
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public string GetModelDetailInfo(string _id)
        {
            string des = "";
            if (this.dicModelInfoData.ContainsKey(_id))
            {
                des = this.dicModelInfoData[_id].Info;
            }
            else
            {
                Debug.LogWarning("模型信息，没有此ObjectID：" + _id);
            }
            return des;
        }

        /// <summary>
        /// 通过ID获得模型信息数据
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public ModelInfo GetModelDetailInfoData(string _id)
        {
            ModelInfo mi = null;
            if (this.mModelDetailData == null)
                return null;
            // Searches the list linearly rather than the dictionary, so it works without the
            // dictionary and also returns the first of duplicate IDs; mi is reset on each miss, so
            // a full miss returns null.
            for (int i = 0; i < this.mModelDetailData.ModelInfoList.Count; ++i)
            {
                mi = this.mModelDetailData.ModelInfoList[i];
                if (mi.ID == _id)
                {
                    break;
                }
                mi = null;
            }
            return mi;
        }
        #endregion 模型展示Info
    }
}
