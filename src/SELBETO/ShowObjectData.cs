/*
 * Shares the current model ID and a basic-info file name statically.
 */
using UnityEngine;
namespace SELBETO
{
    public class ShowObjectData
    {
        public static string CurrentModelID;

        public const string ModeBasicInfoPath = "ModeBasicInfo.json";
    }
}
