// Stand-in for Unity's modules that the scripts use: time, input, saved settings, the application,
// audio, animation, physics bodies, cameras, UI, navigation and scenes. What a device would do (a
// sound, an address, quitting) is one line on standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, timeScale = 1;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this run, whereas Unity's PlayerPrefs are saved and kept
        /// between runs.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static int loadedLevel => Array.IndexOf(Host.scenes, Host.scene);

        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(Host.scenes[index]);

        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);

        public static void Quit()
        {
            Console.WriteLine("quit");
            Host.quit = true;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => PlayClipAtPoint(clip, transform.position);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sound: " + clip.name);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        public string state;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName) => state = stateName;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Ignores mass and changes velocity at once, while Unity's default force mode divides by
        /// mass and applies the force at the physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
    }

    public class Collider : Component { }

    public class CapsuleCollider : Collider { }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;

        /// <summary>
        /// Always reports success and only stores the target; no agent moves, unlike in Unity.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.pending = sceneName;
    }
}

namespace UnityEngine.Advertisements { }
