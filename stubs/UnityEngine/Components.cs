// Stand-in for the Unity engine (UnityEngine): assets (Sprite, Material, Shader) and the built-in components the
// game touches (Animation, Animator, Rigidbody2D, AudioSource, AudioListener). Nothing is rendered, simulated or heard:
// physics values are held.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader != null ? shader.name : ""; }
    }

    public class Animation : Component
    {
        public bool isPlaying { get { return false; } }
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
    }

    public class Animator : Component
    {
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    public class AudioSource : Component { }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
