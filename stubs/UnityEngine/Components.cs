// Stand-in for Unity's camera, renderer, animator and audio components: not Unity. Nothing is drawn
// or heard; the components keep the state the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
    // An orthographic camera: maps world and screen points to the viewport.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            float h = 2 * orthographicSize, w = h * Screen.width / Screen.height;
            return new Vector3((p.x - transform.position.x) / w + 0.5f, (p.y - transform.position.y) / h + 0.5f, p.z - transform.position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
    }
    public class Renderer : Behaviour
    {
        public Material sharedMaterial = new Material();
    }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Canvas : Behaviour { }
    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    // Keeps parameters; a trigger whose state has a StateMachineBehaviour leaves that state a second later.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public Dictionary<string, StateMachineBehaviour> states = new Dictionary<string, StateMachineBehaviour>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (states.TryGetValue(name, out StateMachineBehaviour state))
                Engine.After(this, 1f, () => state.OnStateExit(this, new AnimatorStateInfo(), 0));
        }
    }
    public struct AnimatorStateInfo { }
    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // Writes each sound it plays to the log, none while paused.
    public class AudioSource : Behaviour
    {
        bool paused;
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public void PlayOneShot(AudioClip oneShot)
        {
            if (!paused) Debug.Log("Sound: " + oneShot?.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
