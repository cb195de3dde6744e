// Plain stand-in for the Unity engine: only the members that the plug-in and the example call.
// Nothing is rendered; objects, components and bundle assets are plain .NET objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class ScriptableObject : Object
    {
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Renderer : Component
    {
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private readonly List<GameObject> children = new List<GameObject>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public GameObject AddChild(string childName)
        {
            GameObject child = new GameObject(childName);
            children.Add(child);
            return child;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // The engine calls Awake as the component is added, private or not.
            MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            awake?.Invoke(component, null);
            return component;
        }

        // Depth first, the object's own components before its children's. Every object is
        // active here, so includeInactive changes nothing.
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : null;
        }

        private void Collect<T>(List<T> found) where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            foreach (GameObject child in children)
            {
                child.Collect(found);
            }
        }
    }

    public class Material : Object
    {
    }

    public class Mesh : Object
    {
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color cyan => new Color(0f, 1f, 1f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f);

        public override string ToString()
        {
            return $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
        }
    }

    public class Texture2D : Object
    {
        public readonly int width;
        public readonly int height;
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Row 0 is the bottom row, as in the engine.
        public Color GetPixel(int x, int y)
        {
            return pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture)
        {
            return new Sprite { texture = texture };
        }
    }

    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // The stream holds the bundle's asset paths, one a line; lines starting with # are comments.
        public static AssetBundle LoadFromStream(Stream stream)
        {
            AssetBundle bundle = new AssetBundle();
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length > 0 && line[0] != '#')
                    {
                        bundle.assets[line] = null;
                    }
                }
            }
            return bundle;
        }

        // The first load makes the asset, so every later load of the path gets the same object.
        public Object LoadAsset(string path, Type type)
        {
            if (!assets.TryGetValue(path, out Object asset))
            {
                return null;
            }
            if (asset == null)
            {
                asset = (Object)Activator.CreateInstance(type);
                asset.name = Path.GetFileNameWithoutExtension(path);
                assets[path] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public static class Resources
    {
        // Set by R2API's ResourcesAPI, which hooks this load for its providers' prefixes.
        internal static Func<string, Type, Object> loadHook;

        // The game's own resources are not part of this stand-in, so only the hook can find one.
        public static T Load<T>(string path) where T : Object
        {
            return loadHook?.Invoke(path, typeof(T)) as T;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        On = 1
    }
}
