// A stand-in for the Unity engine: UI, navigation, the event system's input module and scene loading.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp(value, 0, 1);
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    // All ground is navmesh.
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // Ignores maxDistance and areaMask and gives back the source position itself, whereas
            // Unity searches the baked navmesh within maxDistance and returns false when no point
            // is near.
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        [System.NonSerialized] Vector3? destination;

        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        // Moves toward the destination at speed, keeping its height.
        internal override void Tick(float dt)
        {
            if (!enabled || destination == null)
            {
                return;
            }
            // The agent goes in a straight line, with no acceleration and no way around obstacles,
            // whereas Unity's agent follows a path over the navmesh.
            Vector3 target = destination.Value;
            target.y = transform.position.y;
            float distance = Vector3.Distance(transform.position, target);
            if (distance > stoppingDistance)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, System.MathF.Min(speed * dt, distance - stoppingDistance));
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public class StandaloneInputModule : MonoBehaviour
    {
        protected class MouseState
        {
            internal PointerEventData pointer;
        }

        /// <summary>The pointer that ProcessMove and ProcessDrag were last handed, for the host to read.</summary>
        public PointerEventData currentPointer { get; private set; }

        protected virtual MouseState GetMousePointerEventData(int id) => new MouseState
        {
            pointer = new PointerEventData { position = Cursor.lockState == CursorLockMode.Locked ? new Vector2(-1, -1) : (Vector2)Input.mousePosition },
        };

        protected virtual void ProcessMove(PointerEventData pointerEvent) => currentPointer = pointerEvent;
        protected virtual void ProcessDrag(PointerEventData pointerEvent) => currentPointer = pointerEvent;

        void Update()
        {
            PointerEventData pointer = GetMousePointerEventData(0).pointer;
            ProcessMove(pointer);
            ProcessDrag(pointer);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };
    }
}
