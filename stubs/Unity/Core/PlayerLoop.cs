// Stands in for Unity's player loop: frames in real time (about 60 a second), the lifecycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationPause) called
// by name as the engine does, coroutines, Invoke timers, end-of-frame destroy, and a task scheduler and
// SynchronizationContext that run continuations on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private const double FrameSeconds = 1.0 / 60.0;
        private const double MaximumDeltaTime = 1.0 / 3.0;

        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Queue<Action> posted = new Queue<Action>();
        private static readonly object postedLock = new object();
        private static readonly LoopScheduler scheduler = new LoopScheduler();
        private static readonly LoopContext context = new LoopContext();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly HashSet<string> pendingKeys = new HashSet<string>();
        private static HashSet<string> keysDown = new HashSet<string>();
        private static double lastFrame = -1;
        private static bool inScene;
        private static int resetCount;

        // True on a thread while it runs script code for the loop (inside RunScript).
        [ThreadStatic]
        private static int scriptDepth;

        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public bool cancelled;
        }

        public static TaskScheduler Scheduler
        {
            get { return scheduler; }
        }

        internal static bool InScene
        {
            get { return inScene; }
        }

        internal static List<GameObject> AllObjects()
        {
            return objects;
        }

        public static void BeginScene()
        {
            inScene = true;
        }

        public static void EndScene()
        {
            RunScript(() =>
            {
                SceneLoader.FillReferences(objects.ToArray());
                inScene = false;
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.destroyed && go.transform.parentValue == null && go.activeInHierarchy)
                    {
                        Activate(go);
                    }
                }
            });
        }

        public static void Post(Action a)
        {
            lock (postedLock)
            {
                posted.Enqueue(a);
            }
        }

        /// <summary>Presses a key (by KeyCode name) for the next frame; Input.GetKeyDown answers it.</summary>
        public static void PressKey(string keyName)
        {
            pendingKeys.Add(keyName);
        }

        public static bool IsKeyDown(string keyName)
        {
            return keysDown.Contains(keyName);
        }

        /// <summary>Raised by Reset after the scene is gone: stand-ins drop their static state (stores re-read GAME_DATA_DIR etc.).</summary>
        public static event Action OnReset;

        /// <summary>The first component of type T (active objects first, then inactive ones if includeInactive).</summary>
        public static T Find<T>(bool includeInactive) where T : class
        {
            foreach (bool wantActive in new[] { true, false })
            {
                if (!wantActive && !includeInactive)
                {
                    break;
                }
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.activeInHierarchy != wantActive)
                    {
                        continue;
                    }
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public static void Reset()
        {
            resetCount++;
            // Every object and component is marked destroyed without OnDisable or OnDestroy being
            // sent, unlike Unity, where unloading a scene sends both to its behaviours.
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            lock (postedLock)
            {
                posted.Clear();
            }
            pendingKeys.Clear();
            keysDown = new HashSet<string>();
            lastFrame = -1;
            inScene = false;
            Time.timeValue = 0f;
            Time.deltaTimeValue = 0f;
            Time.unscaledTimeValue = 0f;
            Time.unscaledDeltaTimeValue = 0f;
            Time.frameCountValue = 0;
            Time.timeScaleValue = 1f;
            OnReset?.Invoke();
            DevConsole.QuitRequested = false;
            DevConsole.TakeLog();
        }

        public static void Step()
        {
            Pace();
            RunScript(FrameBody);
        }

        public static void Run(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            do
            {
                Step();
            }
            while (clock.Elapsed.TotalSeconds < end);
        }

        public static bool RunUntil(Func<bool> done, float timeoutSeconds)
        {
            double end = clock.Elapsed.TotalSeconds + timeoutSeconds;
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds >= end)
                {
                    return false;
                }
                Step();
            }
            return true;
        }

        /// <summary>Runs script code as a task on the frame loop's scheduler (so continuations come back to the loop).</summary>
        public static void RunScript(Action a)
        {
            if (scriptDepth > 0 && TaskScheduler.Current == scheduler)
            {
                a();
                return;
            }
            SynchronizationContext old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            scriptDepth++;
            try
            {
                Task t = new Task(a);
                t.RunSynchronously(scheduler);
                if (t.IsFaulted)
                {
                    Exception e = t.Exception.InnerException ?? t.Exception;
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
                }
            }
            finally
            {
                scriptDepth--;
                SynchronizationContext.SetSynchronizationContext(old);
            }
        }

        public static T RunScript<T>(Func<T> f)
        {
            T result = default(T);
            RunScript(() => { result = f(); });
            return result;
        }

        private static void Pace()
        {
            double now = clock.Elapsed.TotalSeconds;
            if (lastFrame >= 0)
            {
                double wait = lastFrame + FrameSeconds - now;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                    now = clock.Elapsed.TotalSeconds;
                }
            }
            double dt = lastFrame < 0 ? FrameSeconds : Math.Min(now - lastFrame, MaximumDeltaTime);
            lastFrame = now;
            Time.unscaledDeltaTimeValue = (float)dt;
            Time.unscaledTimeValue += (float)dt;
            Time.deltaTimeValue = (float)dt * Time.timeScaleValue;
            Time.timeValue += Time.deltaTimeValue;
            Time.frameCountValue++;
        }

        /// <summary>
        /// No FixedUpdate is sent anywhere in this frame, unlike Unity's loop, which runs fixed
        /// steps and physics before Update.
        /// </summary>
        private static void FrameBody()
        {
            keysDown = new HashSet<string>(pendingKeys);
            pendingKeys.Clear();
            int reset = resetCount;

            int count;
            lock (postedLock)
            {
                count = posted.Count;
            }
            for (int i = 0; i < count; i++)
            {
                Action a;
                lock (postedLock)
                {
                    if (posted.Count == 0)
                    {
                        break;
                    }
                    a = posted.Dequeue();
                }
                Guard(a);
                if (reset != resetCount)
                {
                    return;
                }
            }

            GameObject[] snapshot = objects.ToArray();
            ForEachLive(snapshot, mb =>
            {
                if (!mb.started)
                {
                    mb.started = true;
                    CallMessage(mb, "Start");
                }
            });
            ForEachLive(snapshot, mb =>
            {
                if (mb.started)
                {
                    CallMessage(mb, "Update");
                }
            });

            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled || e.owner.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (e.time > Time.timeValue)
                {
                    continue;
                }
                invokes.Remove(e);
                CallMethod(e.owner, e.method, null);
            }

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && !c.waitEndOfFrame && Ready(c))
                {
                    Advance(c);
                }
            }

            ForEachLive(objects.ToArray(), mb =>
            {
                if (mb.started)
                {
                    CallMessage(mb, "LateUpdate");
                }
            });
            // OnGUI is sent once per frame here, whereas Unity sends it at least twice a frame,
            // for layout and repaint, and again for each input event.
            ForEachLive(objects.ToArray(), mb =>
            {
                if (mb.started)
                {
                    CallMessage(mb, "OnGUI");
                }
            });

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.waitEndOfFrame)
                {
                    Advance(c);
                }
            }

            foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
            {
                if (d.Value <= Time.timeValue)
                {
                    destroyQueue.RemoveAll(x => ReferenceEquals(x.Key, d.Key) && x.Value == d.Value);
                    DestroyNow(d.Key);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void ForEachLive(GameObject[] snapshot, Action<MonoBehaviour> action)
        {
            foreach (GameObject go in snapshot)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                int count = go.components.Count;
                for (int i = 0; i < count && i < go.components.Count; i++)
                {
                    if (go.components[i] is MonoBehaviour mb && !mb.destroyed && mb.enabledValue && mb.onEnableCalled && go.activeInHierarchy)
                    {
                        action(mb);
                    }
                }
            }
        }

        private static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        private static readonly Dictionary<string, int> repeatedExceptions = new Dictionary<string, int>();

        // Logs an exception a script threw (as the engine does, and carries on); the same exception from
        // the same place is logged once until the console next prints the log, then counted.
        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            List<string> frames = new List<string>();
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                if (line.Contains("System.Reflection") || line.Contains("InvokeStub_") || line.Contains("UnityEngine.PlayerLoop"))
                {
                    continue;
                }
                frames.Add(line.TrimEnd());
                // At most four stack frames are kept, where Unity's log carries the whole stack
                // trace.
                if (frames.Count == 4)
                {
                    break;
                }
            }
            string signature = e.GetType().Name + ": " + e.Message + (frames.Count > 0 ? " " + frames[0].Trim() : "");
            lock (repeatedExceptions)
            {
                // A repeat only raises the count that TakeRepeatedExceptions reports later,
                // whereas Unity writes every occurrence of an exception to its log.
                if (repeatedExceptions.TryGetValue(signature, out int n))
                {
                    repeatedExceptions[signature] = n + 1;
                    return;
                }
                repeatedExceptions[signature] = 0;
            }
            DevConsole.AppendLog(e.GetType().Name + ": " + e.Message + (frames.Count > 0 ? "\n" + string.Join("\n", frames) : ""));
        }

        internal static string TakeRepeatedExceptions()
        {
            StringBuilder sb = new StringBuilder();
            lock (repeatedExceptions)
            {
                foreach (KeyValuePair<string, int> r in repeatedExceptions)
                {
                    if (r.Value > 0)
                    {
                        sb.Append("(").Append(r.Value).Append(" more times: ").Append(r.Key).Append(")\n");
                    }
                }
                repeatedExceptions.Clear();
            }
            return sb.ToString();
        }

        // ---- registry and lifecycle -------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            if (go.registered)
            {
                return;
            }
            go.registered = true;
            objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObjectValue;
            if (inScene || !go.registered || !(c is MonoBehaviour mb) || !go.activeInHierarchy)
            {
                return;
            }
            RunScript(() =>
            {
                mb.awoken = true;
                CallMessage(mb, "Awake");
                if (mb.enabledValue && !mb.destroyed && go.activeInHierarchy && !mb.onEnableCalled)
                {
                    mb.onEnableCalled = true;
                    CallMessage(mb, "OnEnable");
                }
            });
        }

        internal static void ActiveChanged(GameObject go, bool was, bool now)
        {
            if (inScene || !go.registered || was == now)
            {
                return;
            }
            RunScript(() =>
            {
                if (now)
                {
                    Activate(go);
                }
                else
                {
                    Deactivate(go);
                }
            });
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (inScene || !(b is MonoBehaviour mb) || mb.gameObjectValue == null || !mb.gameObjectValue.registered || !mb.awoken)
            {
                return;
            }
            if (!mb.gameObjectValue.activeInHierarchy)
            {
                return;
            }
            RunScript(() =>
            {
                if (mb.enabledValue && !mb.onEnableCalled)
                {
                    mb.onEnableCalled = true;
                    CallMessage(mb, "OnEnable");
                }
                else if (!mb.enabledValue && mb.onEnableCalled)
                {
                    mb.onEnableCalled = false;
                    CallMessage(mb, "OnDisable");
                }
            });
        }

        internal static void Activate(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                {
                    continue;
                }
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    CallMessage(mb, "Awake");
                }
                if (mb.enabledValue && !mb.onEnableCalled && !mb.destroyed && go.activeInHierarchy)
                {
                    mb.onEnableCalled = true;
                    CallMessage(mb, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObjectValue.activeSelfValue)
                {
                    Activate(child.gameObjectValue);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    if (mb.onEnableCalled)
                    {
                        mb.onEnableCalled = false;
                        CallMessage(mb, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObjectValue.activeSelfValue)
                {
                    Deactivate(child.gameObjectValue);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.timeValue + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                RunScript(() =>
                {
                    if (go.activeInHierarchy && go.registered)
                    {
                        Deactivate(go);
                    }
                    if (go.transform.parentValue != null)
                    {
                        go.transform.parentValue.children.RemoveAll(x => ReferenceEquals(x, go.transform));
                    }
                    DestroyTree(go);
                });
            }
            else if (obj is Component c)
            {
                // Destroying a Transform silently does nothing here, whereas Unity refuses it and
                // logs an error telling the caller to destroy the GameObject instead.
                if (c is Transform)
                {
                    return;
                }
                RunScript(() =>
                {
                    if (c is MonoBehaviour mb)
                    {
                        StopCoroutines(mb, x => true);
                        CancelInvoke(mb, null);
                        if (mb.onEnableCalled)
                        {
                            mb.onEnableCalled = false;
                            CallMessage(mb, "OnDisable");
                        }
                        if (mb.awoken)
                        {
                            CallMessage(mb, "OnDestroy");
                        }
                    }
                    c.destroyed = true;
                    c.gameObjectValue?.components.RemoveAll(x => ReferenceEquals(x, c));
                });
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObjectValue);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    CancelInvoke(mb, null);
                    if (mb.awoken)
                    {
                        CallMessage(mb, "OnDestroy");
                    }
                }
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.RemoveAll(x => ReferenceEquals(x, go));
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour.</summary>
        public static void SendApplicationPause(bool paused)
        {
            RunScript(() =>
            {
                ForEachLive(objects.ToArray(), mb => CallMessage(mb, "OnApplicationPause", paused));
            });
        }

        // ---- messages -----------------------------------------------------------------------

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            lock (methods)
            {
                if (methods.TryGetValue(key, out MethodInfo cached))
                {
                    return cached;
                }
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            lock (methods)
            {
                methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls an engine message (Awake, Update, ...) if the behaviour declares it; logs what it throws.</summary>
        internal static void CallMessage(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null && args.Length > 0)
            {
                m = FindMethod(mb.GetType(), name, 0);
                args = new object[0];
            }
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine)
                {
                    // Any message that returns an IEnumerator is started as a coroutine, Awake
                    // included, whereas Unity lets only some messages, such as Start, act as
                    // coroutines and not Awake.
                    StartCoroutine(mb, routine, name);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>Calls a method by name (Invoke, StartCoroutine(string)); returns its result.</summary>
        internal static object CallMethod(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = arg == null ? FindMethod(mb.GetType(), name, 0) : FindMethod(mb.GetType(), name, 1);
            if (m == null)
            {
                DevConsole.AppendLog("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            try
            {
                return m.Invoke(mb, arg == null ? new object[0] : new[] { arg });
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        // ---- coroutines --------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObjectValue.activeInHierarchy && owner.gameObjectValue.registered)
            {
                DevConsole.AppendLog("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner && which(c))
                {
                    c.done = true;
                }
            }
        }

        private static bool Ready(Coroutine c)
        {
            if (c.owner.destroyed)
            {
                c.done = true;
                return false;
            }
            if (Time.frameCountValue < c.readyFrame)
            {
                return false;
            }
            if (c.waitCoroutine != null)
            {
                return c.waitCoroutine.done;
            }
            if (c.waitCustom != null)
            {
                try
                {
                    return !c.waitCustom.keepWaiting;
                }
                catch (Exception e)
                {
                    LogException(e);
                    c.done = true;
                    return false;
                }
            }
            if (c.readyTime >= 0f)
            {
                return Time.timeValue >= c.readyTime;
            }
            return true;
        }

        private static void Advance(Coroutine c)
        {
            c.waitCoroutine = null;
            c.waitCustom = null;
            c.readyTime = -1f;
            c.waitEndOfFrame = false;
            c.readyFrame = Time.frameCountValue + 1;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds w)
                {
                    c.readyTime = Time.timeValue + w.seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    c.waitEndOfFrame = true;
                    return;
                }
                if (y is Coroutine other)
                {
                    if (other.done)
                    {
                        continue;
                    }
                    c.waitCoroutine = other;
                    return;
                }
                if (y is CustomYieldInstruction custom)
                {
                    bool wait;
                    try
                    {
                        wait = custom.keepWaiting;
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        c.done = true;
                        return;
                    }
                    if (!wait)
                    {
                        continue;
                    }
                    c.waitCustom = custom;
                    return;
                }
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                return;
            }
        }

        // ---- Invoke ----------------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.timeValue + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes)
            {
                if (e.owner == (object)owner && (method == null || e.method == method))
                {
                    e.cancelled = true;
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes)
            {
                if (!e.cancelled && e.owner == (object)owner && (method == null || e.method == method))
                {
                    return true;
                }
            }
            return false;
        }

        // ---- tasks --------------------------------------------------------------------------------------

        private sealed class LoopScheduler : TaskScheduler
        {
            protected override void QueueTask(Task task)
            {
                Post(() => TryExecuteTask(task));
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return scriptDepth > 0 && TryExecuteTask(task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                return new Task[0];
            }
        }

        private sealed class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                PlayerLoop.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (scriptDepth > 0)
                {
                    d(state);
                    return;
                }
                using (ManualResetEventSlim done = new ManualResetEventSlim())
                {
                    PlayerLoop.Post(() =>
                    {
                        try
                        {
                            d(state);
                        }
                        finally
                        {
                            done.Set();
                        }
                    });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
