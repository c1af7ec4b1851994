/*
 * Stand-in for the Unity engine's Animation, Animator and audio. Clips play once, with the length,
 * events and keys (an object's active state, a component's float) the scene gives them; a clip the
 * scene does not name lasts 0 s. Events call the named method on the object's scripts. Nothing is
 * drawn or heard.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        internal readonly List<(float time, string path, Action<GameObject> apply)> keys = new List<(float, string, Action<GameObject>)>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
        /// <summary>Keys the active state of the animated object or of a child at a path below it, as a clip's curve can.</summary>
        public void AddActiveKey(float time, string path, bool active) { keys.Add((time, path, go => go.SetActive(active))); }
        /// <summary>Keys a float field of a component on the animated object or below it, as a clip's curve can.</summary>
        public void AddFloatKey(float time, string path, Type component, string field, float value)
        {
            keys.Add((time, path, go => component.GetField(field).SetValue(go.GetComponent(component), value)));
        }

        internal void Fire(GameObject owner, float from, float to)
        {
            foreach (var e in events)
                if (e.time > from + 1e-4f && e.time <= to + 1e-4f) Engine.SendToObject(owner, e.functionName);
            foreach (var k in keys)
                if (k.time > from + 1e-4f && k.time <= to + 1e-4f)
                {
                    var t = k.path == "" ? owner.transform : owner.transform.Find(k.path);
                    if (t != null) k.apply(t.gameObject);
                }
        }
    }

    /// <summary>Plays one clip at a time on an object: the shared part of Animation and Animator.</summary>
    internal class ClipPlayer
    {
        public AnimationClip clip;
        public float time;
        bool fresh;

        public void Start(AnimationClip c, float at) { clip = c; time = at; fresh = true; }

        public void Advance(GameObject owner, float dt)
        {
            if (clip == null) return;
            var c = clip;
            float from = fresh ? -1 : time;
            fresh = false;
            time += dt;
            c.Fire(owner, from, time);
            if (time >= c.length - 1e-4f && clip == c) clip = null;
        }
    }

    public class Animation : Behaviour, IAdvance
    {
        public AnimationClip clip;
        /// <summary>Plays the default clip when the object is enabled, as the engine's Animation does.</summary>
        public bool playAutomatically = true;
        [SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] ClipPlayer player = new ClipPlayer();

        public void AddClip(AnimationClip clip, string newName) { clip.name = newName; clips.Add(clip); }
        AnimationClip Named(string name) { return clips.FirstOrDefault(c => c.name == name) ?? new AnimationClip { name = name }; }

        void OnEnable() { if (playAutomatically) Play(); }
        public bool Play() { if (clip == null) return false; player.Start(clip, 0); return true; }
        public bool Play(string animation) { player.Start(Named(animation), 0); return true; }
        public void Stop() { player.clip = null; }
        public bool IsPlaying(string name) { return player.clip != null && player.clip.name == name; }
        public bool isPlaying { get { return player.clip != null; } }
        void IAdvance.Advance(float scaled, float unscaled) { if (enabled) player.Advance(gameObject, scaled); }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public bool IsName(string name) { return this.name != null && this.name == name; }
    }

    public class Animator : Behaviour, IAdvance
    {
        [SerializeField] List<AnimationClip> states = new List<AnimationClip>();
        [NonSerialized] ClipPlayer player = new ClipPlayer();

        /// <summary>The states of the object's controller, one clip each (the scene's part).</summary>
        public void AddState(AnimationClip clip) { states.Add(clip); }
        AnimationClip Named(string name) { return states.FirstOrDefault(c => c.name == name) ?? new AnimationClip { name = name }; }

        public void Play(string stateName) { player.Start(Named(stateName), 0); }
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { player.Start(Named(stateName), fixedTime); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var c = player.clip;
            if (c == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo { name = c.name, normalizedTime = c.length > 0 ? player.time / c.length : 1 };
        }
        void IAdvance.Advance(float scaled, float unscaled) { if (enabled) player.Advance(gameObject, scaled); }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour, IAdvance
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool playOnAwake = true;
        [NonSerialized] float time;
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { if (clip == null) return; playing = true; time = 0; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        void IAdvance.Advance(float scaled, float unscaled)
        {
            if (!playing || loop) return;
            time += unscaled;
            if (time >= clip.length) playing = false;
        }
    }
}
