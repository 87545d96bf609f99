// Stand-in for Unity's asset and presentation types (UnityEngine: Sprite, Texture2D, Font, CharacterInfo,
// Material, Renderer, MeshRenderer, AudioClip, AudioSource, AudioListener, Animator, ParticleSystem), written
// for this project's player: plain holders of what the game's code sets; nothing is drawn or heard. The
// asset types have public constructors so the host can make blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { public Sprite() { name = ""; } public Sprite(string name) { this.name = name; } }
    public class Texture : Object { }
    public class Texture2D : Texture { public Texture2D() { name = ""; } public Texture2D(string name) { this.name = name; } }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public struct CharacterInfo { public int advance; }

    public class Font : Object
    {
        public Font() { name = ""; }
        public Font(string name) { this.name = name; }
        /// <summary>
        /// Does nothing, while Unity adds the requested glyphs to the font's texture here; this
        /// stub has no texture.
        /// </summary>
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        // A fixed-pitch estimate: wide (CJK) glyphs take the full size, others half of it.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { advance = ch >= 0x2E80 ? size : (size + 1) / 2 };
            // Reports success for every character, while Unity returns false for a character not
            // yet in the font's texture.
            return true;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { name = ""; }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
        /// <summary>
        /// Answers from a fixed pair of names whatever the material is, while Unity checks the
        /// properties of the material's shader.
        /// </summary>
        public bool HasProperty(string propertyName) => propertyName == "_Color" || propertyName == "_MainTex";
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Material[] sharedMaterials;
        [NonSerialized] Material m_instance;
        [NonSerialized] Material[] m_instances;

        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (sharedMaterial == null) return null;
                if (m_instance == null || m_instance != sharedMaterial) m_instance = sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                return m_instance;
            }
            set { sharedMaterial = value; m_instance = null; }
        }
        public Material[] materials
        {
            get
            {
                if (sharedMaterials == null) return sharedMaterial != null ? new[] { material } : new Material[0];
                if (m_instances == null) { m_instances = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }); sharedMaterials = m_instances; }
                return (Material[])m_instances.Clone();
            }
        }
    }
    public class MeshRenderer : Renderer { }

    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1;
        public AudioClip() { name = ""; }
        public AudioClip(string name, float length = 1) { this.name = name; this.length = length; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        [NonSerialized] bool m_playing;
        [NonSerialized] double m_start;
        /// <summary>
        /// Playback ends after clip.length seconds of unscaled time whatever the pitch, while in
        /// Unity a higher pitch shortens playback.
        /// </summary>
        public bool isPlaying => m_playing && (loop || clip == null || Engine.s_unscaledTime < m_start + clip.length);
        public void Play() { m_playing = clip != null; m_start = Engine.s_unscaledTime; }
        public void Stop() { m_playing = false; }
        /// <summary>
        /// Both PlayOneShot overloads do nothing, while Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public sealed class Animator : Behaviour
    {
        [NonSerialized] internal readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
        [NonSerialized] internal readonly HashSet<int> m_triggers = new HashSet<int>();
        public static int StringToHash(string name)
        {
            unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; }
        }
        public void SetTrigger(int id) => m_triggers.Add(id);
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetBool(int id, bool value) => m_bools[id] = value;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
    }

    public sealed class ParticleSystem : Component
    {
        public float duration = 5, startSpeedMultiplier = 5, startSizeMultiplier = 1;
        [NonSerialized] bool m_playing;
        public bool isPlaying => m_playing;
        public void Play() => m_playing = true;
        public void Stop() => m_playing = false;
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }
            public float duration { get => m_ps.duration; set => m_ps.duration = value; }
            public float startSpeedMultiplier { get => m_ps.startSpeedMultiplier; set => m_ps.startSpeedMultiplier = value; }
            public float startSizeMultiplier { get => m_ps.startSizeMultiplier; set => m_ps.startSizeMultiplier = value; }
        }
    }
}
