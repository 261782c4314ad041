// A plain stand-in of the Unity engine, written from the calls of this project's scripts: the
// components, assets and services that they use. Renderers, animators and particles draw nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    public class ScriptableObject : Object
    {
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// An orthographic camera of size 5 on an 800 x 600 screen.
    /// </summary>
    public class Camera : Behaviour
    {
        private const float UnitsPerPixel = 10f / 600f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 400) * UnitsPerPixel, centre.y + (position.y - 300) * UnitsPerPixel, centre.z + position.z);
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    /// <summary>
    /// Colliders on two layers whose collision is ignored never touch.
    /// </summary>
    public static class Physics2D
    {
        private static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        internal static bool Ignored(Collider2D a, Collider2D b) => ignored.Contains((a.gameObject.layer, b.gameObject.layer));
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: a file named path.* gives a new object of
    /// the type, named path.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, path + ".*").Length == 0)
            {
                return null;
            }
            var loaded = (Object)Activator.CreateInstance(systemTypeInstance);
            loaded.name = path;
            return loaded;
        }
    }

    public enum ForceMode2D
    {
        Impulse
    }

    /// <summary>
    /// In the physics step the body goes where MovePosition put it, or else along its velocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        private Vector2? target;

        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 position) => target = position;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (!isKinematic)
            {
                velocity += force;
            }
        }

        internal void Step(float deltaTime)
        {
            position = target ?? position + velocity * deltaTime;
            target = null;
        }
    }

    /// <summary>
    /// Every collider is a circle trigger.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value)
        {
        }

        public void SetBool(string name, bool value)
        {
        }

        public void SetTrigger(string name)
        {
        }

        public void Play(string stateName)
        {
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Material material = new Material { name = "Sprites-Default" };
        public bool flipY;
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    /// <summary>
    /// The speaker: each clip played prints one line.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip.name);
    }
}
