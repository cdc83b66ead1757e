/*
 * Mark style records pair an Id with two icon names, and the list type indexes them by Id for
 * lookup. Init rebuilds the dictionary from InfoList, and GetInfo reads only that dictionary, so
 * entries added to InfoList after Init are not found until Init runs again.
 */
using SELBETO;
using System;

namespace SELBETO.Anatomy {
    /// <summary>
    /// 标记风格
    /// </summary>
    [Serializable]
    public class MarkStyleData {

        /// <summary>
        /// 标识
        /// </summary>
        public string Id;

        /// <summary>
        /// 图标
        /// </summary>
        public string configIconName;

        /// <summary>
        /// 标记图标
        /// </summary>
        public string markIconName;
    }

    /// <summary>
    /// 标记风格列表
    /// </summary>
    [Serializable]
    public class MarkStyleDataList : DataInfoBase<MarkStyleData> {
        public override void Init() {
            // Clearing first makes Init safe to call again after InfoList changes, without stale
            // or doubled keys.
            dicInfo.Clear();
            foreach (var data in InfoList) {
                // When two entries share an Id, the first one in InfoList wins and later ones are
                // skipped instead of throwing on Add.
                if (!dicInfo.ContainsKey(data.Id)) {
                    dicInfo.Add(data.Id, data);
                }
            }
        }

        /// <summary>
        /// 通过ID获得信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public MarkStyleData GetInfo(string id) {
            if (dicInfo.ContainsKey(id)) {
                return dicInfo[id];
            }
            // An unknown id gives null rather than an exception, so callers must check the result.
            return null;
        }
    }

}
