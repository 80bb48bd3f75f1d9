// Stand-in for the engine's animation, sound, rendering and camera components (UnityEngine:
// Animator, AnimatorStateInfo, AudioSource, AudioClip, AudioListener, Renderer, TrailRenderer,
// Camera). The animator's states and transitions, which the animator asset would hold, are given
// by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash, tagHash;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();
        public string CurrentState = "SitIdle";
        public List<(Func<string, bool> from, string to, Func<Animator, bool> when)> Transitions = new List<(Func<string, bool>, string, Func<Animator, bool>)>();
        public Dictionary<string, string> Tags = new Dictionary<string, string>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public float GetFloat(string name) => parameters.TryGetValue(name, out float v) ? v : 0;
        public int GetInteger(string name) => (int)GetFloat(name);
        public void Play(string stateName) => CurrentState = stateName;

        /// <summary>
        /// The layer index is ignored and the state of CurrentState is always reported, where Unity
        /// gives the state of the layer asked for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo
        {
            fullPathHash = StringToHash("Base Layer." + CurrentState),
            tagHash = StringToHash(Tags.TryGetValue(CurrentState, out string tag) ? tag : "")
        };

        // One transition a frame, the first whose source state and condition hold.
        internal void Tick()
        {
            foreach (var t in Transitions)
                if (t.to != CurrentState && t.from(CurrentState) && t.when(this))
                {
                    CurrentState = t.to;
                    return;
                }
        }

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            parameters = new Dictionary<string, float>(((Animator)source).parameters);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool loop, isPlaying;
        bool paused;

        public void Play() { isPlaying = true; paused = false; }
        public void Stop() { isPlaying = false; paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
        /// <summary>
        /// Only logs the clip's name. Unlike Unity, no sound plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => StandIn.Engine.Log("[sound] " + (clip ? clip.name : ""));
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class TrailRenderer : Renderer
    {
        public float time;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }
}
