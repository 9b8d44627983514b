// Stand-in for the engine's built-in components and assets (not the engine, and no renderer):
// they keep the state the game scripts set and read; the start prints it for `show`.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        readonly string text_;
        public TextAsset(string text) { text_ = text; }
        public string text { get { return text_; } }
    }

    public class AudioClip : Object
    {
        readonly float length_;
        public AudioClip(string name, float length) { this.name = name; length_ = length; }
        public float length { get { return length_; } }
    }

    // Plays for the clip's length, or until stopped when it loops; prints a line when a clip starts
    // and when a playing clip is stopped.
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing_;
        [NonSerialized] float startTime_;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get { return playing_ && clip != null && (loop || Time.time - startTime_ < clip.length); }
        }

        public void Play()
        {
            playing_ = true;
            startTime_ = Time.time;
            if (clip != null) EngineHost.Print("[sound] play " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (isPlaying) EngineHost.Print("[sound] stop " + clip.name);
            playing_ = false;
        }

        /// <summary>
        /// Pause stops the clip here, so a later Play starts it over from the beginning; the
        /// engine's Pause keeps the position so that UnPause can resume from it.
        /// </summary>
        public void Pause() { Stop(); }
    }

    // An orthographic camera: screen pixels from the bottom-left, Screen.height pixels span
    // twice the orthographic size.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// Picks the first active and enabled camera in component order and ignores its tag; the
        /// engine's Camera.main returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineHost.Components<Camera>())
                    if (c.isActiveAndEnabled) return c;
                return null;
            }
        }

        public static Camera[] allCameras { get { return EngineHost.Components<Camera>().FindAll(c => c.isActiveAndEnabled).ToArray(); } }

        float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 cam = transform.position;
            return new Vector3((world.x - cam.x) * PixelsPerUnit + Screen.width / 2f,
                (world.y - cam.y) * PixelsPerUnit + Screen.height / 2f, world.z - cam.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 cam = transform.position;
            return new Vector3((screen.x - Screen.width / 2f) / PixelsPerUnit + cam.x,
                (screen.y - Screen.height / 2f) / PixelsPerUnit + cam.y, screen.z + cam.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public string sortingLayerName { get; set; }
        public int sortingOrder { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class CanvasGroup : Component
    {
        float alpha_ = 1f;
        public float alpha { get { return alpha_; } set { alpha_ = Mathf.Clamp01(value); } }
    }

    public class ParticleSystem : Component
    {
        internal Color startColor_ = Color.white;

        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem system_;
            internal MainModule(ParticleSystem system) { system_ = system; }
            public MinMaxGradient startColor { get { return system_.startColor_; } set { system_.startColor_ = value.color; } }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    // A clip with its length in seconds and events at normalized times (0 = start, 1 = end) that
    // call a method by name on the animated object's scripts. Given by the start.
    public class AnimationClip
    {
        public readonly string name;
        public readonly float length;
        public readonly bool loop;
        public readonly bool playOnEnable;
        internal bool hideAtEnd_;
        internal readonly List<KeyValuePair<float, KeyValuePair<string, object>>> events_ = new List<KeyValuePair<float, KeyValuePair<string, object>>>();

        public AnimationClip(string name, float length, bool loop, bool playOnEnable)
        {
            this.name = name; this.length = length; this.loop = loop; this.playOnEnable = playOnEnable;
        }

        public AnimationClip AddEvent(float normalizedTime, string function, object argument = null)
        {
            events_.Add(new KeyValuePair<float, KeyValuePair<string, object>>(normalizedTime, new KeyValuePair<string, object>(function, argument)));
            return this;
        }

        // The clip turns its object off as it ends (a curve on the object's active state).
        public AnimationClip HideAtEnd()
        {
            hideAtEnd_ = true;
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    // Plays one clip at a time; normalized time advances by deltaTime * speed / length while the
    // animator is enabled and active, and keeps growing past 1 on loops.
    public class Animator : Behaviour
    {
        internal List<AnimationClip> clips_ = new List<AnimationClip>();
        [NonSerialized] AnimationClip current_;
        [NonSerialized] float normalizedTime_;
        [NonSerialized] bool playing_;
        [NonSerialized] bool justPlayed_;

        public float speed { get; set; } = 1f;

        // Start side: the clips of this animator; the first is the default state.
        public void AddClip(AnimationClip clip) { clips_.Add(clip); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = normalizedTime_ };
        }

        public void Play(string stateName) { Play(clips_.Find(c => c.name == stateName) ?? new AnimationClip(stateName, 1f, false, false), 0f); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        /// <summary>
        /// The hash and layer are ignored: any call by hash plays the first registered clip, or an
        /// empty one-second clip, whereas the engine plays the state the hash names.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) { Play(DefaultClip, normalizedTime); }
        /// <summary>
        /// Triggers do nothing in this stub; the engine sets the trigger parameter that its
        /// transitions read.
        /// </summary>
        public void SetTrigger(string name) { }

        AnimationClip DefaultClip { get { return clips_.Count > 0 ? clips_[0] : new AnimationClip("Default", 1f, false, false); } }

        void Play(AnimationClip clip, float normalizedTime)
        {
            current_ = clip;
            normalizedTime_ = normalizedTime;
            playing_ = true;
            justPlayed_ = true;
        }

        internal override void OnEngineEnable()
        {
            if (clips_.Count > 0 && clips_[0].playOnEnable) Play(clips_[0], 0f);
        }

        internal void Advance(float deltaTime)
        {
            if (!playing_ || !isActiveAndEnabled || current_ == null || current_.length <= 0f) return;
            float from = normalizedTime_;
            float to = from + deltaTime * speed / current_.length;
            normalizedTime_ = to;
            bool fromIncluded = justPlayed_;
            justPlayed_ = false;
            if (to <= from) return;
            AnimationClip clip = current_;
            for (int lap = (int)Math.Floor(from); lap <= (int)Math.Floor(to); lap++)
            {
                if (!clip.loop && lap > 0) break;
                foreach (var ev in clip.events_)
                {
                    float at = lap + ev.Key;
                    if (at > to || at < from || (at == from && !fromIncluded)) continue;
                    if (!isActiveAndEnabled || current_ != clip) return;
                    EngineHost.SendMessage(gameObject, ev.Value.Key, ev.Value.Value);
                }
            }
            if (clip.hideAtEnd_ && !clip.loop && from < 1f && to >= 1f && isActiveAndEnabled && current_ == clip) gameObject.SetActive(false);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
        /// <summary>
        /// Width is a fixed 12 per character, with null counted as empty, while the engine measures
        /// the text with its font.
        /// </summary>
        public float preferredWidth { get { return (text ?? string.Empty).Length * 12f; } }
    }

    public class Image : Graphic
    {
        float fillAmount_ = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get { return fillAmount_; } set { fillAmount_ = Mathf.Clamp01(value); } }
        /// <summary>
        /// Empty here; the engine sizes the rect transform to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }
}
