/*
 * Maps string IDs to scene objects so that other code can find GameObjects and their components by
 * ID. ObjectControlBase adds itself in Awake and removes itself in OnDestroy. Initialize can
 * attach that component to every object with the given tags, and the lookup methods return the
 * registered GameObject or work on its components.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
        public class SceneObjctManager : ManageBase, ISingleton
        {

                /// <summary>
                /// Holds one entry per ID, and the first object registered under an ID keeps it.
                /// </summary>
                private Dictionary<string, ISceneObject> DicSceneObject = new Dictionary<string, ISceneObject>();

                public static SceneObjctManager Instance => MonoSingletonProperty<SceneObjctManager>.Instance;

                public void Dispose()
                {
                        MonoSingletonProperty<SceneObjctManager>.Dispose();
                }

                public void OnSingletonInit()
                {

                }

                public void OnCreate()
                {
                }

                private void OnDisable()
                {
                        Dispose();
                }


                public void Initialize<T>(params string[] _tagName) where T : Component
                {
                        for (int i = 0; i < _tagName.Length; i++)
                        {

                                // Adding a component to an active GameObject runs its Awake at
                                // once, so each tagged object registers under its name without
                                // '#'. Objects whose names collide get a warning and are left out.
                                foreach (var item in GameUtil.GetObjectListByTag(_tagName[i]))
                                {

                                        ObjectControlBase mmm = item.AddComponent<ObjectControlBase>();
                                }
                        }
                }




                public override void Clear()
                {
                        base.Clear();
                        // Only the registry is emptied; the objects and their components stay in
                        // the scene.
                        DicSceneObject.Clear();
                }

                public void RegistObject(string _name, ISceneObject _obj)
                {
                        if (DicSceneObject.ContainsKey(_name))
                        {
                                Debug.LogWarning("Attempt to regist an object that has already been registed:" + _name);
                                return;
                        }

                        DicSceneObject.Add(_name, _obj);
                }


                public void RemoveObject(string _name)
                {
                        // Unknown names are ignored.
                        if (DicSceneObject.ContainsKey(_name))
                        {
                                var result = DicSceneObject.Remove(_name);
                        }
                }


                /// <summary>
                /// Returns the registered object's GameObject, or null for an unknown ID.
                /// </summary>
                public GameObject GetObject(string _name)
                {
                        if (DicSceneObject.ContainsKey(_name))
                        {
                                return DicSceneObject[_name].GetGameObject();
                        }

                        return null;
                }

                public T GetComponent<T>(string _name) where T : Component
                {
                        if (DicSceneObject.ContainsKey(_name))
                        {
                                // Returns null for an unknown ID, and otherwise Unity's
                                // GetComponent result for the first component of type T.
                                return DicSceneObject[_name].GetGameObject().GetComponent<T>();
                        }

                        return null;
                }

                public T AddComponent<T>(string _name) where T : Component
                {
                        if (!DicSceneObject.ContainsKey(_name))
                        {
                                Debug.LogWarning("Cannot find gameobject with name" + typeof(T).Name);
                                return null;
                        }

                        // Each call adds another component, so repeated calls leave several
                        // components of type T on the object unless the type forbids duplicates.
                        return DicSceneObject[_name].GetGameObject().AddComponent<T>();
                }


                public bool RemoveComponent<T>(string _name) where T : Component
                {
                        if (!DicSceneObject.ContainsKey(_name))
                        {
                                Debug.LogWarning("Cannot find gameobject with name" + typeof(T).Name);
                                return false;
                        }

                        // DestroyImmediate removes the first T at once instead of at the end of
                        // the frame. The method returns true whenever the ID is registered.
                        UnityEngine.Object.DestroyImmediate(DicSceneObject[_name].GetGameObject().GetComponent<T>());

                        return true;
                }


                public void LogAllSceneObject()
                {
                        foreach (var item in DicSceneObject)
                        {

                        }
                }


        }
}
