/*
 * Base for scene signs built from a SignLabel. OnInit loads the prefab at the path GetSignPath
 * returns and instantiates it under the given parent, at the label's local position and angles. It
 * copies the label's ID and Name, then attaches a click trigger to every child collider, each
 * forwarding to the subclass's OnClick. Dispose destroys the spawned object.
 */
using System;
using SELBETO;
using UnityEngine;

public abstract class ModelSignInfoBase : ISignLabel, IDisposable
{
    protected string mID;
    public string ID
    {
        get { return mID; }
        set { mID = value; }
    }

    protected string mName;
    public string Name
    {
        get { return mName; }
        set { mName = value; }
    }

    protected UnityEngine.GameObject signObject;
    protected Transform mParent;

    public virtual void OnInit(Transform _parent, SignLabel _info)
    {
        mParent = _parent;
        // Resources.Load returns null when no prefab exists at the path, and Instantiate then
        // throws.
        signObject = GameObject.Instantiate(
            Resources.Load<GameObject>(GetSignPath()));

        // Local position and angles are set after parenting, so the label's values are relative to
        // the parent.
        signObject.transform.SetParent(mParent);
        signObject.transform.localPosition = _info.GetPosition();
        signObject.transform.localEulerAngles = _info.GetAgle();

        mID = _info.ID;
        mName = _info.Name;

        Collider[] cos = signObject.GetComponentsInChildren<Collider>();
        // A prefab with no colliders is placed in the scene but can never be clicked.
        if (cos.Length == 0)
        {
            return;
        }

        for (int i = 0; i < cos.Length; i++)
        {
            ITriggerEvent te = cos[i].gameObject.AddComponent<ObjectTriggerEvent>();

            te.OnClick += OnClick;
        }
    }


    protected abstract string GetSignPath();

    public virtual void Dispose()
    {
        GameObject.Destroy(signObject);
    }

    public abstract void OnUpdate();
    public abstract void OnClick(object _eventData = null);
    public abstract void DisplayNormal();
    public abstract void DisplayHighLight();
}
