/*
 * Singleton cache of parsed data tables keyed by table name: tables are read from .dat files as
 * JSON, initialized and stored, and later looked up whole or by key. OnCreate must run before any
 * load, since it supplies the file reader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO.Anatomy
{
    public class DataManager : MonoSingleton<DataManager>
    {
        private IFileOperation fileOperation;

        private Dictionary<string, IDataInfo> dicTable = new Dictionary<string, IDataInfo>();

        public DataManager()
        {
        }

        public override void OnCreate()
        {
            fileOperation = SimpleContext.Get<IFileOperation>();
        }

		public void LoadData<T>(string _path, string _tableName) where T : class
		{
            StartCoroutine(LoadAsynData<T>(_path, _tableName));
		}

		public IEnumerator LoadAsynData<T>(string _path, string _tableName) where T : class
		{
            string _str = "";
            // No separator is inserted, so _path must end with a slash, e.g. Models/Heart/ plus
            // ModelHotPointList gives Models/Heart/ModelHotPointList.dat.
            string readPath = _path + _tableName + ".dat";
            yield return fileOperation.ReadFileAsyn(readPath, (str) => { _str = str; });

            if (!string.IsNullOrEmpty(_str))
            {
                // T must also implement IDataInfo; otherwise the cast yields null and the table is
                // left absent.
                IDataInfo _dataInfo = JsonUtility.FromJson<T>(_str) as IDataInfo;
                // A previous table under this name is disposed and removed before the new one is
                // stored.
                if (dicTable.ContainsKey(_tableName))
                {
                    dicTable[_tableName].Dispose();
                    dicTable[_tableName] = null;
                    dicTable.Remove(_tableName);
                }
                
                if (_dataInfo == null)
                {
                    if (dicTable.ContainsKey(_tableName))
                    {
                        dicTable.Remove(_tableName);
                    }

                    Debug.Log("Bad Table LoadData is error!>>" + _tableName + _dataInfo);
                }
                else
                {
                    _dataInfo.Init();
                    dicTable[_tableName] = _dataInfo;
                }
            }
            else
            {
                // Empty or missing file contents remove any old entry without disposing it.
                if (dicTable.ContainsKey(_tableName))
                {
                    dicTable.Remove(_tableName);
                }
            }
        }

		public T GetTable<T>(string _tableName) where T : class
		{
            if (dicTable.ContainsKey(_tableName))
            {
                return dicTable[_tableName] as T;
            }
            else
            {
                return null;
            }
		}

        /// <summary>
        /// Returns null when the table is absent; otherwise the table's own Get resolves the key.
        /// </summary>
        public T Get<T>(string _tableName, string _key) where T : class
        {
            if (dicTable.ContainsKey(_tableName))
            {
                return dicTable[_tableName].Get(_key) as T;
            }
            return null;
        }

        public void Clear()
        {
            dicTable.Clear();
        }
    }
}
