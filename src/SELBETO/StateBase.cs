/*
 * Abstract base that makes each state implement all six IState members. StateManager calls
 * OnEnter, OnUpdate and OnExit.
 */
using UnityEngine;

namespace SELBETO
{
        public abstract class StateBase : IState
        {

                public abstract void OnInit();

                public abstract void OnEnter();

                public abstract void OnUpdate();

                public abstract void OnExit();

                public abstract void OnReset();

                public abstract void Dispose();
        }
}
