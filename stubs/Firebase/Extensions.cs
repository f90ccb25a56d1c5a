// Stand-in for the Firebase Unity SDK's task extensions (namespace Firebase.Extensions, TaskExtension):
// ContinueWithOnMainThread runs the continuation on Unity's main thread, here the frame loop.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            return task.ContinueWith(continuation, PlayerLoop.Scheduler);
        }

        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return task.ContinueWith(continuation, PlayerLoop.Scheduler);
        }
    }
}
