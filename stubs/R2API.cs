// Small working replacement for R2API: the resource providers behind Resources.Load, the skin
// helpers of LoadoutAPI and the reflection helpers, written from what the plug-in calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using RoR2;
using UnityEngine;

namespace R2API
{
    public class AssetBundleResourcesProvider
    {
        public readonly string ModPrefix;
        private readonly AssetBundle bundle;

        public AssetBundleResourcesProvider(string modPrefix, AssetBundle bundle)
        {
            ModPrefix = modPrefix;
            this.bundle = bundle;
        }

        public UnityEngine.Object Load(string path, Type type)
        {
            return bundle.LoadAsset(path, type);
        }
    }

    public static class ResourcesAPI
    {
        private static readonly Dictionary<string, AssetBundleResourcesProvider> providers = new Dictionary<string, AssetBundleResourcesProvider>();

        public static void AddProvider(AssetBundleResourcesProvider provider)
        {
            providers[provider.ModPrefix] = provider;
            Resources.loadHook = Load;
        }

        // "@Prefix:path" loads path from the provider added under "@Prefix"; any other path
        // finds nothing here.
        private static UnityEngine.Object Load(string path, Type type)
        {
            int colon = path.IndexOf(':');
            if (colon < 0 || !providers.TryGetValue(path.Substring(0, colon), out AssetBundleResourcesProvider provider))
            {
                return null;
            }
            return provider.Load(path.Substring(colon + 1), type);
        }
    }

    public static class LoadoutAPI
    {
        public struct SkinDefInfo
        {
            public SkinDef[] BaseSkins;
            public Sprite Icon;
            public string NameToken;
            public string UnlockableName;
            public GameObject RootObject;
            public CharacterModel.RendererInfo[] RendererInfos;
            public SkinDef.MeshReplacement[] MeshReplacements;
            public SkinDef.GameObjectActivation[] GameObjectActivations;
            public SkinDef.ProjectileGhostReplacement[] ProjectileGhostReplacements;
            public SkinDef.MinionSkinReplacement[] MinionSkinReplacements;
            public string Name;
        }

        private const int IconSize = 128;

        // A square cut along both diagonals into four triangles: top, right, bottom and left.
        public static Sprite CreateSkinIcon(Color top, Color right, Color bottom, Color left)
        {
            Texture2D texture = new Texture2D(IconSize, IconSize);
            for (int y = 0; y < IconSize; y++)
            {
                for (int x = 0; x < IconSize; x++)
                {
                    bool aboveRising = y > x;
                    bool aboveFalling = y > IconSize - 1 - x;
                    texture.SetPixel(x, y, aboveRising ? (aboveFalling ? top : left) : (aboveFalling ? right : bottom));
                }
            }
            return Sprite.Create(texture);
        }

        public static SkinDef CreateNewSkinDef(SkinDefInfo skin)
        {
            return new SkinDef
            {
                name = skin.Name,
                baseSkins = skin.BaseSkins,
                icon = skin.Icon,
                nameToken = skin.NameToken,
                unlockableName = skin.UnlockableName,
                rootObject = skin.RootObject,
                rendererInfos = skin.RendererInfos,
                meshReplacements = skin.MeshReplacements,
                gameObjectActivations = skin.GameObjectActivations,
                projectileGhostReplacements = skin.ProjectileGhostReplacements,
                minionSkinReplacements = skin.MinionSkinReplacements
            };
        }
    }

    // Named by the plug-in only through nameof.
    public static class PrefabAPI
    {
    }

    /// <summary>
    /// Empty here, unlike R2API's SurvivorAPI, which has members for adding survivors.
    /// </summary>
    public static class SurvivorAPI
    {
    }
}

namespace R2API.Utils
{
    public enum CompatibilityLevel
    {
        EveryoneMustHaveMod
    }

    public enum VersionStrictness
    {
        DifferentModVersionsAreOk
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class)]
    public class NetworkCompatibility : Attribute
    {
        public NetworkCompatibility(CompatibilityLevel compatibility, VersionStrictness versionStrictness)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class)]
    public class R2APISubmoduleDependency : Attribute
    {
        /// <summary>
        /// The submodule names are dropped here. In R2API this attribute is what makes it load the
        /// named submodules, which it otherwise leaves off, while every class in this stub works
        /// without it.
        /// </summary>
        public R2APISubmoduleDependency(params string[] submodules)
        {
        }
    }

    public static class Reflection
    {
        private const BindingFlags StaticField = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T GetFieldValue<T>(Type staticType, string fieldName)
        {
            return (T)staticType.GetField(fieldName, StaticField).GetValue(null);
        }

        public static void SetFieldValue<T>(Type staticType, string fieldName, T value)
        {
            staticType.GetField(fieldName, StaticField).SetValue(null, value);
        }
    }
}
