/*
 * Bounded undo history: Excute runs a command and appends it, dropping the oldest once the count
 * exceeds StackCount, and Undo reverses and removes the newest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace SELBETO
{
    public class CommandManager
    {
        protected SimpleList<IBaseCommand> commandList = new SimpleList<IBaseCommand>();
        protected int StackCount = 50;

        public CommandManager(int _count)
        {
            StackCount = _count;
        }

        /// <summary>
        /// With StackCount 50, the 51st command pushes out the first one, so at most 50 can be
        /// undone. A command that throws in Excute is not recorded.
        /// </summary>
        public virtual void Excute(IBaseCommand _cmd)
        {
            _cmd.Excute();
            commandList.Add(_cmd);
            if (commandList.Count > StackCount)
            {
                commandList.RemoveAt(0);
            }
        }

        /// <summary>
        /// Does nothing when the history is empty.
        /// </summary>
        public virtual void Undo()
        {
            if (commandList.Count <= 0)
            {
                return;
            }
            IBaseCommand _cmd = commandList[commandList.Count - 1];
            _cmd.Undo();
            commandList.Remove(_cmd);
        }

        public virtual void OnReset()
        {
            commandList.Clear();
        }
    }
}
