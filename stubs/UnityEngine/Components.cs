// Stand-in for the Unity components and assets that the scripts use besides physics: Animator
// parameters, the perspective Camera, AudioSource, ParticleSystem, NavMeshAgent, UnityEvent and
// TextMeshPro text. Nothing is drawn or played: art and sound are plain objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Material : Object { }
    public class Texture2D : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Animator : Behaviour
    {
        // Kept by name for anyone to read; triggers stay set once fired.
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        // A pixel position, at depth z in front of the camera, in the world.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            var local = new Vector3((position.x / Screen.width * 2 - 1) * halfWidth, (position.y / Screen.height * 2 - 1) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f, pitch = 1f;
        public AudioClip lastOneShot;

        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }

    public struct ParticleCollisionEvent
    {
        public Component colliderComponent;
    }

    // While it plays, its particles fly along its forward; the physics step finds what they meet.
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        internal Collider met;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public int GetCollisionEvents(GameObject other, List<ParticleCollisionEvent> events)
        {
            events.Clear();
            if (met && met.gameObject == other)
                events.Add(new ParticleCollisionEvent { colliderComponent = met });
            return events.Count;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, radius = 0.5f;
        public Vector3 velocity;
        // Set by the host where the navmesh data has an off-mesh link.
        public bool isOnOffMeshLink;
        public bool isOnNavMesh => enabled;

        // The agent stays on the flat navmesh, so the offset's height is left out.
        public void Move(Vector3 offset) => transform.position += new Vector3(offset.x, 0, offset.z);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        event UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
