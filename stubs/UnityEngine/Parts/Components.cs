// Stand-in for Unity's engine: renderers, camera, particles, audio, gizmos and movies (written from the project's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A plain serializable class here, so each renderer (and each copy) has its own, as Unity's
    // renderer.material gives an instance of its own. Its only property is _Color.
    [Serializable]
    public class Material
    {
        public Color color = Color.white;
        public bool HasProperty(string name) => name == "_Color";
    }

    public class Renderer : Component
    {
        [SerializeField] internal Bounds m_Bounds;   // set by the host (Host.SetBounds)
        [SerializeField] Material[] m_Materials = { new Material() };
        public Bounds bounds => m_Bounds;
        public Material material => m_Materials[0];
        public Material[] materials => m_Materials;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public sealed class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    // Plays from its creation for its duration (1 s unless the host set one, Host.SetDuration); a looping one never stops.
    public sealed class ParticleSystem : Component
    {
        [SerializeField] internal float duration = 1;
        [SerializeField] internal bool loop;
        [NonSerialized] float time;
        public bool isPlaying => loop || time < duration;
        void Update() => time += Time.deltaTime;
    }

    // No sound device: it keeps what it played, in order (stand-in only: played).
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        [NonSerialized] public List<AudioClip> played = new List<AudioClip>();
        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    // Orthographic on a 1280 × 720 screen at 100 pixels to a unit, centred on the camera's position.
    public sealed class Camera : Behaviour
    {
        internal const float Width = 1280, Height = 720, PixelsPerUnit = 100;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Width / 2) / PixelsPerUnit, p.y + (position.y - Height / 2) / PixelsPerUnit, p.z + position.z);
        }
    }

    // Nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public enum FullScreenMovieControlMode { Hidden }

    public static class Handheld
    {
        // Prints the movie instead of playing it.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Console.WriteLine("[Movie] " + path + " (" + controlMode + ")");
            return true;
        }
    }
}
