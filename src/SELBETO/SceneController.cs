/*
 * Switches between scene objects that it creates by reflection from a string ID and caches, so
 * each ID maps to one reused instance. It binds SCENE_LOAD and SCENE_RELOAD through
 * SceneModuleManager in OnInit, which SceneModuleManager calls. Loading unloads the current scene,
 * initialises the new one, starts its OpenScene coroutine and makes it current. Update then calls
 * its OnUpdate every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
        public class SceneController : ControlBase<SceneModuleManager>, ISingleton, ISceneController
        {
                /// <summary>
                /// Maps a scene ID to its single instance. Entries are never removed, so a scene
                /// keeps its state between loads.
                /// </summary>
                Dictionary<string, ISceneBase> dicScene = new Dictionary<string, ISceneBase>();
                protected ISceneBase CurrentScene;

                public static SceneController Instance => MonoSingletonProperty<SceneController>.Instance;


                public void Dispose()
                {
                        MonoSingletonProperty<SceneController>.Dispose();
                }

                public void OnSingletonInit()
                {
                }

                public void OnCreate()
                {
                }

                /// <summary>
                /// Unbinds the scene events and disposes the singleton whenever the component is
                /// disabled.
                /// </summary>
                private void OnDisable()
                {
                        UnBind();
                        Dispose();
                }

                protected override SceneModuleManager GetInstance()
                {
                        return SceneModuleManager.Instance;
                }

                public override void OnInit()
                {
                        string[] message = new string[]
                        {
                                SceneCode.SCENE_LOAD,
                                SceneCode.SCENE_RELOAD
                        };
                        Bind(message);
                }

                public override void Excute(string eventCode, object message = null)
                {
                        switch (eventCode)
                        {
                                case SceneCode.SCENE_LOAD:
                                        // The payload must be a non-null string; any other type is
                                        // logged and ignored.
                                        if (message.GetType() == typeof(string))
                                        {
                                                LoadScene(message.ToString());
                                        }
                                        else
                                        {
                                                Debug.LogWarning("scene message is not a string");
                                        }
                                        break;
                                case SceneCode.SCENE_RELOAD:
                                        // Runs the full unload, InitScene and OpenScene cycle on
                                        // the same instance. With no current scene it only logs an
                                        // error.
                                        LoadScene(CurrentScene);
                                        break;
                                default:
                                        break;
                        }
                }


                protected virtual ISceneBase GetScene(string _sceneID)
                {
                        ISceneBase scene = null;
                        // Only the first request for an ID searches for classes marked with
                        // CustomSceneClassAttribute. An unknown ID logs an error and yields null.
                        if (!dicScene.ContainsKey(_sceneID))
                        {
                                var type = ReflectUtil.GetCustomClass<CustomSceneClassAttribute>(_sceneID);
                                if (type == null)
                                {
                                        Debug.LogErrorFormat("can not find class in assembly:{0} for state:{1}", "CSharp", _sceneID);
                                        return null;
                                }

                                scene = Activator.CreateInstance(type) as ISceneBase;
                                scene.SceneController = this;
                                if (scene == null)
                                {
                                        return null;
                                }

                                dicScene.Add(_sceneID, scene);
                        }

                        scene = dicScene[_sceneID];

                        return scene;
                }


                public void LoadScene(string _sceneID)
                {
                        ISceneBase scene = GetScene(_sceneID);

                        LoadScene(scene);
                }


                protected void LoadScene(ISceneBase _scene)
                {
                        if (_scene == null)
                        {
                                Debug.LogError(_scene + "is null");
                                return;
                        }

                        // The old scene unloads before the new one initialises, so its memory
                        // cleanup runs first. When reloading, the old and new scenes are the same
                        // object.
                        if (CurrentScene != null)
                        {
                                CurrentScene.UnloadScene();
                        }

                        _scene.InitScene();
                        // StartCoroutine runs OpenScene up to its first yield at once, while
                        // CurrentScene still points to the previous scene.
                        var coroutine = StartCoroutine(_scene.OpenScene());
                        CurrentScene = _scene;
                }


                private void Update()
                {
                        if (CurrentScene != null)
                        {
                                CurrentScene.OnUpdate();
                        }
                }


                public void UnLoadScene()
                {
                        // Calls UnloadScene on every cached scene, whether it was loaded or not,
                        // and leaves both the cache and CurrentScene in place.
                        foreach (var item in dicScene)
                        {
                                item.Value.UnloadScene();
                        }
                }
        }
}
