// Stand-in for Loxodon Framework's executors (Loxodon.Framework.Execution): runs a routine as a
// coroutine on a hidden object kept across scene loads.
using System.Collections;
using UnityEngine;

namespace Loxodon.Framework.Execution
{
    internal static class Executors
    {
        private static CoroutineRunner runner;

        public static Coroutine RunOnCoroutine(IEnumerator routine)
        {
            if (runner == null)
            {
                var go = new GameObject("LoxodonExecutors");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<CoroutineRunner>();
            }
            return runner.StartCoroutine(routine);
        }

        internal class CoroutineRunner : MonoBehaviour
        {
        }
    }
}
