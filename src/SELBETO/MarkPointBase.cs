/*
 * An abstract base for hot-point markers built from a root transform and a list of HotPointInfo.
 * The constructor stores both and then calls OnCreate, and Dispose delegates to Clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.UI;

namespace SELBETO
{

public abstract class MarkPointBase : IDisposable
{
    protected Transform root;
    protected List<HotPointInfo> hotPointInfos;

    protected abstract void OnCreate();

    public abstract void OnUpdate();

    public abstract void Clear();

    public MarkPointBase(Transform _root, List<HotPointInfo> hotPointInfos)
    {
        root = _root;
        this.hotPointInfos = hotPointInfos;
        // The finalizer is suppressed here, so Clear runs only through an explicit Dispose.
        GC.SuppressFinalize(this);
        // OnCreate runs before the derived constructor body, so fields assigned in that body are
        // still unset while markers are built.
        OnCreate();
    }
    ~MarkPointBase()
    {
        Dispose();
    }
    public void Dispose()
    {
        Clear();
    }
}

}
