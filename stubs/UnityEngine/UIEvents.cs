// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityEvent<T>, UnityAction, UnityAction<T>): listener lists
// invoked in the order they were added, after a view's persistent calls.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        internal List<object> persistent;   // (target, method, argument) triples that the view sets; kept by RemoveAllListeners
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            for (int i = 0; persistent != null && i < persistent.Count; i += 3)
            {
                var method = (MethodInfo)persistent[i + 1];
                method.Invoke(persistent[i], method.GetParameters().Length == 0 ? null : new[] { persistent[i + 2] });
            }
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}
