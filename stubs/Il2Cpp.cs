// Stand-in for the Il2Cpp interop types (Il2CppSystem): the game's own Action and collections.
// Action converts from System.Action, and the collections work with foreach and LINQ. An install in
// the game builds against the unhollowed Il2Cppmscorlib assembly instead.
namespace Il2CppSystem
{
    public class Action
    {
        private readonly global::System.Action action;
        private Action(global::System.Action action) => this.action = action;
        public void Invoke() => action();
        public static implicit operator Action(global::System.Action action) => action == null ? null : new Action(action);
    }
}

namespace Il2CppSystem.Collections.Generic
{
    public interface IEnumerable<T> : global::System.Collections.Generic.IEnumerable<T> { }

    public class List<T> : global::System.Collections.Generic.List<T>, IEnumerable<T>
    {
        public List() { }
        public List(global::System.Collections.Generic.IEnumerable<T> items) : base(items) { }
        public U TryCast<U>() where U : class => this as U;
    }

    public class Dictionary<TKey, TValue> : global::System.Collections.Generic.Dictionary<TKey, TValue> { }
}
