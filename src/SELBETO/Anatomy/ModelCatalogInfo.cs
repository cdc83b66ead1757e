/*
 * Holds named catalogs, each a list of model entry strings, and builds a lookup keyed by catalog
 * name from the serialized list.
 */
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;

namespace SELBETO.Anatomy
{
    [Serializable]
    public class ModelCatalog
    {
        public string Name;   //目录名称
        public List<string> Models; //目录下的模型信息
        public ModelCatalog()
        {
            Models = new List<string>();
        }
    }

    [Serializable]
    public class ModelCatalogInfo : DataInfoBase<ModelCatalog>
    {
        public override void Init()
        {
            // Clearing first lets Init run again after InfoList changes without leaving stale
            // entries.
            dicInfo.Clear();
            foreach (ModelCatalog c in InfoList)
            {
                // When two catalogs share a name, the first one is kept and later ones are
                // skipped, so no exception is thrown.
                if (!dicInfo.ContainsKey(c.Name))
                    dicInfo.Add(c.Name, c);
            }
        }
    }
}
