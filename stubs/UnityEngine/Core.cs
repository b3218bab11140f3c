// Stand-in for UnityEngine's core types: Time, Random, Mathf, Vector3, Quaternion, Color, Debug,
// Application, Resources with TextAsset, Sprite, AudioClip, AudioSource and Canvas.
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)UnityHost.now;
        public static float deltaTime => UnityHost.FrameTime;
        public static float timeSinceLevelLoad => (float)(UnityHost.now - UnityHost.levelLoadTime);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// A seed here gives System.Random's sequence, not the numbers Unity gives for the same
        /// seed.
        /// </summary>
        public static void InitState(int seed) => random = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        /// <summary>
        /// The result stays below maxInclusive, because NextDouble is under 1, whereas Unity's
        /// float Range can return the maximum itself.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Mathf
    {
        public static int Abs(int value) => Math.Abs(value);

        public static float SmoothStep(float from, float to, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return a + (b + a * -1f) * t;
        }
    }

    // Kept as Euler angles: the game only sets the identity and reads angles back.
    public struct Quaternion
    {
        internal Vector3 euler;

        internal Quaternion(Vector3 euler) => this.euler = euler;

        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform =>
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer
            : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsIOS() ? RuntimePlatform.IPhonePlayer
            : OperatingSystem.IsAndroid() ? RuntimePlatform.Android
            : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only prints the link; Unity opens it with the system's default handler, such as the
        /// browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    // Reads the Resources folder copied beside the build; text assets are .txt files.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // When the file exists, any T other than TextAsset or Object makes this cast throw,
            // whereas Unity returns null for an asset of the wrong type.
            return File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) : null;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        int samples, frequency;

        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        [NonSerialized] bool playing, paused;
        [NonSerialized] double startedAt;

        public bool isPlaying => playing && !paused && clip != null && (loop || UnityHost.now < startedAt + clip.length);

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = UnityHost.now;
        }

        public void Pause() => paused = true;

        public void UnPause() => paused = false;

        public void Stop() => playing = false;
    }

    public class Canvas : Behaviour { }
}
