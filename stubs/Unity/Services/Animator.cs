// Stand-in for UnityEngine.Animator (Unity engine animation): nothing animates; the triggers set are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }
}
