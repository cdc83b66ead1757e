// Stand-in for UnityEngine.MonoBehaviour: the base of script components. Its messages (Awake, Start, Update, ...)
// are found by reflection and called by PlayerLoop; coroutines run on PlayerLoop's simulated frames.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // life-cycle state kept by PlayerLoop
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        public MonoBehaviour() { }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.StopCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            PlayerLoop.StopCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopAllCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.Invoke(this, methodName, time);
        }
    }
}
