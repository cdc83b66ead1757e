/*
 * A finite state machine that registers states under their Name and keeps them in a dictionary for
 * lookup and in a list in the order they were added. EnterState swaps the current state by running
 * its OnExit and then the new state's OnEnter. UpdateState forwards a tick to the current state,
 * and Dispose tears every state down.
 */
using System;
using System.Collections.Generic;
using xasset;
using UnityEngine;
using UnityEngine.Assertions;

namespace SELBETO
{
    /// <summary>
    /// 状态机
    /// </summary>
    public class FSM : IDisposable
    {
        /// <summary>
        /// Holds the active state's name, which may name a state that was never added; updates then
        /// do nothing.
        /// </summary>
        public string CurrentState;
        /// <summary>
        /// 所有状态
        /// </summary>
        private Dictionary<string, IFSMState> dicState = new Dictionary<string, IFSMState>();
        /// <summary>
        /// 所有状态(顺序加进去的)
        /// </summary>
        private List<IFSMState> allState = new List<IFSMState>();

        public FSM()
        {

        }

        public void AddState(IFSMState _state)
        {
            // A null state is silently ignored.
            if (_state == null)
            {
                return;
            }

            // Names must be unique; a repeat throws and leaves both collections unchanged.
            if (dicState.ContainsKey(_state.Name))
            {
                throw new Exception("状态机中，状态已加载，请勿再次加载状态： " + _state.Name);
            }

            dicState.Add(_state.Name, _state);
            allState.Add(_state);
        }

        /// <summary>
        /// 析构
        /// </summary>
        public void Dispose()
        {
            // Disposes states in the order they were added, then empties both collections;
            // CurrentState is left as it was.
            for (int i = 0; i < allState.Count; i++)
            {
                allState[i].Dispose();
                allState[i] = null;
            }
            allState.Clear();
            dicState.Clear();
        }


        /// <summary>
        /// 进入某个状态
        /// </summary>
        public void EnterState<T>() where T : IFSMState
        {
            Type t = typeof(T);
            // Uses the namespace-qualified type name, e.g. "SELBETO.SomeState", which matches the
            // default FSMStateBase name.
            EnterState(t.ToString());
        }

        /// <summary>
        /// 进入某个状态
        /// </summary>
        /// <param name="_state">状态名</param>
        public void EnterState(string _state)
        {
            // Entering the state that is already current does nothing, so the hooks are not rerun.
            if (!string.Equals(CurrentState, _state))
            {
                // 调用退出当前状态
                if (!string.IsNullOrEmpty(CurrentState))
                {
                    IFSMState next = null;
                    dicState.TryGetValue(CurrentState, out next);
                    if (next != null)
                    {
                        Debug.Log("OnExit, stateName=" + CurrentState);
                        next.OnExit();
                    }
                }

                IFSMState nextState = null;
                // An unknown name still becomes CurrentState with no OnEnter call; for example,
                // going from "A" to an unregistered "B" runs A.OnExit and then leaves the machine
                // idle.
                dicState.TryGetValue(_state, out nextState);
                if (nextState != null)
                {
                    nextState.OnEnter();
                }

                CurrentState = _state;
            }
        }

        public void UpdateState()
        {
            // Nothing runs before the first EnterState call.
            if (string.IsNullOrEmpty(CurrentState))
                return;

            IFSMState state = null;
            dicState.TryGetValue(CurrentState, out state);
            if (state != null)
            {
                state.Update();
            }
        }
    }

}
