// Stand-in for the Unity engine's built-in components and assets: Rigidbody, SphereCollider,
// Collision, MeshRenderer, Material, AudioClip, AudioSource (logs the clip it plays) and Sprite.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        [SerializeField] bool mEnabled = true;
        public bool isTrigger;
        public bool enabled { get => mEnabled; set => mEnabled = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public class MeshRenderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        public Material material { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set => sharedMaterials = new[] { value }; }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Debug.Log("sound " + clip.name);
        }
    }
}
