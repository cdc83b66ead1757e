/*
 * Command base whose Excute, Undo and Dispose do nothing until a subclass overrides them.
 */
using System;
using UnityEngine;
namespace SELBETO
{
    public class ControlBaseCommand : IBaseCommand, IDisposable
    {
        public virtual void Dispose()
        {
        }

        public virtual void Excute()
        {
        }

        public virtual void Undo()
        {
        }
    }
}
