// Stands in for Unity (UnityEngine and UnityEngine.UI), which can't be had here: only what the scripts
// of src/ call, and the little that the example, doing Unity's part, reads. Not the engine.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        private GameObject owner;

        public GameObject gameObject
        {
            get { return owner ?? (owner = new GameObject { name = name }); }
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>The scene asked for by LoadLevel, for the host to load after the frame.</summary>
        public static string levelToLoad;

        public static void LoadLevel(string name)
        {
            levelToLoad = name;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("(no browser here) open " + url);
        }
    }

    /// <summary>An HTTP GET that starts when it is made and never blocks a frame.</summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient();
        private volatile bool done;
        private string body = string.Empty;
        private string failure;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage reply = await client.GetAsync(url))
                    {
                        body = await reply.Content.ReadAsStringAsync();
                        if (!reply.IsSuccessStatusCode)
                        {
                            failure = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                done = true;
            });
        }

        public bool isDone { get { return done; } }
        public string text { get { return done ? body : string.Empty; } }
        public string error { get { return done ? failure : null; } }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>There is no sound device here: Play writes the clip's name to standard output.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            Console.WriteLine("(sound) " + clip.name);
        }
    }

    public class UnityException : Exception
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class InputField : Component
    {
        public string text = string.Empty;
    }
}
