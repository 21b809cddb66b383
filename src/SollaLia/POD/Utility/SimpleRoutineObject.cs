/*
 * Lets code without its own MonoBehaviour start Unity coroutines. GetInstance creates a GameObject
 * with an empty helper component on first use and marks it DontDestroyOnLoad, so coroutines keep
 * running across scene loads.
 */
using System.Collections;
using UnityEngine;

namespace SollaLia.POD.Utility
{
    public static class SimpleRoutineObject
    {
        private static SimpleMonoBehaviour _instance = null;

        private static SimpleMonoBehaviour GetInstance()
        {
            // Unity's overloaded == treats a destroyed object as null, so the helper is recreated
            // if it is destroyed.
            if (_instance == null)
            {
                GameObject goSimpleMonoBehaviour = new GameObject();
                Object.DontDestroyOnLoad(goSimpleMonoBehaviour);
                goSimpleMonoBehaviour.name = "SimpleMonoBehaviour";
                _instance = goSimpleMonoBehaviour.AddComponent<SimpleMonoBehaviour>();
            }

            return _instance;
        }

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            return GetInstance().StartCoroutine(routine);
        }

        private class SimpleMonoBehaviour : MonoBehaviour
        {
        }
    }
}
