/*
 * A state machine that keeps states by string ID, creates missing ones by reflection and caches
 * each one. EnterState exits the current state and enters the new one, and Update calls OnUpdate
 * on the current state once per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
        public class StateManager : ControlBase<StateModuleManager>
        {
                /// <summary>
                /// Holds states by ID; once created, a state is reused on every later EnterState.
                /// </summary>
                protected Dictionary<string, IState> dicState = new Dictionary<string, IState>();
                /// <summary>
                /// Holds the current state. Null until the first EnterState and after Clear.
                /// </summary>
                public IState Laststate;





                protected virtual void Update()
                {
                        if (null != Laststate)
                        {
                                Laststate.OnUpdate();
                        }
                }







                /// <summary>
                /// The current state gets OnExit before the cache is emptied, so the next
                /// EnterState builds fresh instances.
                /// </summary>
                public virtual void Clear()
                {
                        if (null != Laststate)
                        {
                                Laststate.OnExit();
                        }
                        Laststate = null;

                        dicState.Clear();
                }




                public void AddState(string _stateID, IState _state)
                {
                        // A second state under the same ID is dropped silently.
                        if (!dicState.ContainsKey(_stateID))
                        {
                                dicState.Add(_stateID, _state);
                        }
                }








                public virtual void EnterState(string _stateID)
                {



                        IState state = null;
                        if (dicState.ContainsKey(_stateID))
                        {
                                state = dicState[_stateID];
                                // Entering the current state again does nothing, so OnExit and
                                // OnEnter do not run on it.
                                if (state == Laststate)
                                {
                                        return;
                                }
                        }
                        else
                        {
                                state = CreateState(_stateID);
                                // A failed creation logs an error and leaves the current state
                                // active.
                                if (null == state)
                                {
                                        Debug.LogError("can not create state" + _stateID);
                                        return;
                                }
                                AddState(_stateID, state);
                        }




                        // Exit runs before enter, and Laststate changes only after OnEnter. With A
                        // current, EnterState("B") calls A.OnExit, then B.OnEnter, then makes B
                        // current.
                        if (null != Laststate)
                        {
                                Laststate.OnExit();
                        }

                        state.OnEnter();
                        Laststate = state;
                        Debug.Log("Entering State : " + Laststate);
                }


                /// <summary>
                /// Looks up a class marked with CustomStateClassAttribute for the ID. A type that
                /// does not implement IState yields null.
                /// </summary>
                protected virtual IState CreateState(string _stateID)
                {
                        System.Type type = null;

                        type = ReflectUtil.GetCustomClass<CustomStateClassAttribute>(_stateID);
                        if (type == null)
                        {
                                Debug.LogErrorFormat("can not find class in assembly:{0} for state:{1}", "CSharp", _stateID);
                                return null;
                        }

                        return Activator.CreateInstance(type) as IState;
                }

                public override void OnInit()
                {

                }




                /// <summary>
                /// Names StateModuleManager as this control's manager.
                /// </summary>
                protected override StateModuleManager GetInstance()
                {
                        return StateModuleManager.Instance;
                }




                public override void Excute(string areaCode, object Message)
                {

                }
        }
}
