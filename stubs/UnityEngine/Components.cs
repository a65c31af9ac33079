// Stand-in for Unity's camera, rendering, animation and sound components. Nothing is drawn or
// played: they hold the values the scripts set, and art and sound are blank placeholders.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera cached;
        public float orthographicSize = 5;

        // The active camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                if (cached != null && cached.gameObject.activeInHierarchy && cached.tag == "MainCamera")
                    return cached;
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                cached = go == null ? null : go.GetComponent<Camera>();
                return cached;
            }
        }

        float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// The camera's rotation and projection mode are ignored here, unlike Unity, so results
        /// match only an orthographic camera facing along z.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2 * halfWidth, c.y + (p.y - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * halfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Renderer : Behaviour
    {
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// The centre is always zero and the transform's position and scale are ignored, unlike
        /// Unity, whose renderer bounds are in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds { size = size }; } }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName) { state = stateName; }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
