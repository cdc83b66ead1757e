/*
 * Event codes that SceneController binds: load a scene by string ID, or reload the current one.
 */
using UnityEngine;

namespace SELBETO
{
        public class SceneCode
        {
                public const string SCENE_RELOAD = "SCENE_RELOAD";
                public const string SCENE_LOAD = "OnSceneChange";
        }
}
