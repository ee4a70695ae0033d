// Stand-in for the Unity engine: the legacy Animation component and AnimationClip (records, plays nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        // Name of the clip last started by Play, null after Stop (for the host).
        public string playingClip { get; private set; }

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

        public bool Play(string animation)
        {
            playingClip = animation;
            return true;
        }

        public void Stop() { playingClip = null; }
    }
}
