// Stand-in for the Unity engine (UnityEngine): assets (Sprite, Material, Shader, AudioClip) and the built-in components the
// game touches (Animation, Animator, Rigidbody2D, AudioSource, AudioListener). Nothing is rendered, simulated or heard:
// plays are recorded, physics values are held.
namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; name = source.name; }
    }

    public class Animation : Behaviour
    {
        public string LastPlayed { get; private set; } // stand-in: the last clip asked for ("" for the default clip)
        public int PlayCount { get; private set; }
        public bool isPlaying { get { return false; } }
        public bool playAutomatically = true;
        public bool Play() { return Play(""); }
        public bool Play(string animation) { LastPlayed = animation; PlayCount++; return true; }
        public void Stop() { }
    }

    public class Animator : Behaviour
    {
        public string LastState { get; private set; } // stand-in: the last state asked for
        public float speed = 1f;
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime) { LastState = stateName; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop;
        public bool isPlaying { get { return false; } }
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
