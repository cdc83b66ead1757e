/*
 * Registers its GameObject with SceneObjctManager under ObjectID during Awake and unregisters it
 * in OnDestroy. Awake strips every '#' from the object's name before OnInit calls Regist, so an ID
 * taken from the name never contains '#'. Subclasses override OnInit and Excute to bind and handle
 * events, and Dispatch sends events on through SceneObjctManager.
 */
using SELBETO;
using UnityEngine;

namespace SELBETO
{
        public class ObjectControlBase : ControlBase<SceneObjctManager>, ISceneObject
        {
                protected Transform trans;
                protected GameObject go;

                /// <summary>
                /// The object's name as it was before '#' was removed.
                /// </summary>
                protected string goName;
                [SerializeField]
                private string mObjectID;

                public string ObjectID
                {
                        get
                        {
                                return mObjectID;
                        }
                        set
                        {
                                mObjectID = value;
                        }
                }

                protected virtual void Awake()
                {
                        trans = transform;
                        go = base.gameObject;
                        goName = base.gameObject.name;
                        base.gameObject.name = goName.Replace("#", "");
                        OnInit();
                }

                protected virtual void OnDestroy()
                {
                        trans = null;
                        go = null;
                        if (ObjectID != null)
                        {
                                SceneObjctManager.Instance.RemoveObject(ObjectID);
                        }

                        UnBind();
                }


                public override void OnInit()
                {
                        Regist();
                }

                public virtual void Regist()
                {
                        // An ID set in the Inspector is kept; otherwise the name 'Sphere#1' gives
                        // the ID 'Sphere1'. SceneObjctManager ignores an ID that is already
                        // registered.
                        if (string.IsNullOrEmpty(ObjectID))
                        {
                                ObjectID = base.gameObject.name.Replace("#", "");
                        }
                        SceneObjctManager.Instance.RegistObject(ObjectID, this);
                }




                /// <summary>
                /// Supplies SceneObjctManager as the manager for the ControlBase base.
                /// </summary>
                protected override SceneObjctManager GetInstance()
                {
                        return SceneObjctManager.Instance;
                }


                /// <summary>
                /// Empty here; subclasses such as SphereController handle their bound events.
                /// </summary>
                public override void Excute(string eventCode, object message)
                {

                }

                public virtual void Dispatch(string eventCode, object message)
                {
                        SceneObjctManager.Instance.Excute(eventCode, message);
                }


                public virtual GameObject GetGameObject()
                {
                        return gameObject;
                }
        }
}
