/*
 * ScriptableObject asset, created from the editor's asset menu, that holds a key, a company name
 * and an app name as serialized strings.
 */
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 项目校验信息
    /// </summary>
    [System.Serializable]
    [CreateAssetMenu(fileName = "ProjectCheckInfo", menuName = "创建项目校验信息")]
    public class ProjectCheckInfo : ScriptableObject
    {
        public string privateKey;
        public string companyName;
        public string appName;
    }
}
