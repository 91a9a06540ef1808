// Stand-in for Xilium.CefGlue: V8 values, contexts, extensions and tasks. There is no JavaScript
// engine: values are plain holders, and tasks posted to a runner run on the thread pool.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xilium.CefGlue
{
    [Flags]
    public enum CefV8PropertyAttribute
    {
        None = 0,
        ReadOnly = 1,
        DontEnum = 2,
        DontDelete = 4,
    }

    public abstract class CefV8Handler
    {
        protected abstract bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception);
    }

    /// <summary>
    /// A JavaScript value: a simple value, an object with named properties or an array.
    /// </summary>
    public sealed class CefV8Value
    {
        private readonly Dictionary<string, CefV8Value> properties = new Dictionary<string, CefV8Value>();
        private readonly List<CefV8Value> elements = new List<CefV8Value>();

        private CefV8Value(object value, bool isObject, bool isArray)
        {
            Value = value;
            IsObject = isObject;
            IsArray = isArray;
        }

        public object Value { get; }

        public bool IsObject { get; }

        public bool IsArray { get; }

        public int GetArrayLength() => elements.Count;

        public static CefV8Value CreateBool(bool value) => new CefV8Value(value, false, false);

        public static CefV8Value CreateInt(int value) => new CefV8Value(value, false, false);

        public static CefV8Value CreateString(string value) => new CefV8Value(value, false, false);

        public static CefV8Value CreateObject(object accessor, object interceptor) => new CefV8Value(null, true, false);

        public static CefV8Value CreateArray(int length)
        {
            var array = new CefV8Value(null, true, true);
            for (int i = 0; i < length; i++) array.elements.Add(null);
            return array;
        }

        public bool SetValue(string key, CefV8Value value, CefV8PropertyAttribute attribute)
        {
            if (!IsObject) return false;
            properties[key] = value;
            return true;
        }

        public bool SetValue(int index, CefV8Value value)
        {
            if (!IsArray || index < 0) return false;
            while (elements.Count <= index) elements.Add(null);
            elements[index] = value;
            return true;
        }

        /// <summary>
        /// Only functions created by a JavaScript engine can be called; without one this returns
        /// null, as a failed call does.
        /// </summary>
        public CefV8Value ExecuteFunctionWithContext(CefV8Context context, CefV8Value obj, CefV8Value[] arguments) => null;
    }

    /// <summary>
    /// The context V8 values are created in; Enter and Exit must pair.
    /// </summary>
    public sealed class CefV8Context
    {
        [ThreadStatic] private static CefV8Context current;
        private int entered;

        public static CefV8Context GetCurrentContext() => current ??= new CefV8Context();

        public bool InContext => entered > 0;

        public bool Enter()
        {
            entered++;
            return true;
        }

        public bool Exit()
        {
            if (entered == 0) return false;
            entered--;
            return true;
        }
    }

    public abstract class CefTask
    {
        protected abstract void Execute();

        internal void Run() => Execute();
    }

    /// <summary>
    /// Runs posted tasks one after another, in posting order.
    /// </summary>
    public sealed class CefTaskRunner
    {
        [ThreadStatic] private static CefTaskRunner current;
        private Task tail = Task.CompletedTask;
        private readonly object sync = new object();

        public static CefTaskRunner GetForCurrentThread() => current ??= new CefTaskRunner();

        public bool PostTask(CefTask task)
        {
            lock (sync)
            {
                tail = tail.ContinueWith(_ => task.Run(), TaskScheduler.Default);
            }
            return true;
        }
    }
}
