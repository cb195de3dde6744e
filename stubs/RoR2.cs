// Plain stand-in for the game's RoR2 code: the catalogs, survivor and skin types that the
// plug-in and the example use, with only the members they call.
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace RoR2
{
    public enum SurvivorIndex
    {
        Captain
    }

    public class SurvivorDef
    {
        public GameObject bodyPrefab;
    }

    public static class SurvivorCatalog
    {
        private static SurvivorDef[] survivorDefs = new SurvivorDef[0];

        // The game's start: its own body registers the survivors, and every hook added to
        // On.RoR2.SurvivorCatalog.Init runs around that body.
        public static void Init(params SurvivorDef[] survivors)
        {
            global::On.RoR2.SurvivorCatalog.Run(() => survivorDefs = survivors);
        }

        // Survivors are registered in SurvivorIndex order; an index not registered yet finds nothing.
        public static SurvivorDef GetSurvivorDef(SurvivorIndex survivorIndex)
        {
            int index = (int)survivorIndex;
            return index < survivorDefs.Length ? survivorDefs[index] : null;
        }
    }

    public static class BodyCatalog
    {
        private static GameObject[] bodyPrefabs = new GameObject[0];
        // One row per body; the plug-in reads and writes this field by reflection.
        private static SkinDef[][] skins = new SkinDef[0][];

        public static void SetBodyPrefabs(GameObject[] newBodyPrefabs)
        {
            bodyPrefabs = newBodyPrefabs;
            skins = Array.ConvertAll(newBodyPrefabs, body => body.GetComponentInChildren<ModelSkinController>().skins);
        }

        public static int FindBodyIndex(GameObject bodyPrefab)
        {
            return Array.IndexOf(bodyPrefabs, bodyPrefab);
        }

        public static SkinDef[] GetBodySkins(int bodyIndex)
        {
            return skins[bodyIndex];
        }
    }

    public class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins;
    }

    public class SkinDef : ScriptableObject
    {
        public SkinDef[] baseSkins;
        public Sprite icon;
        public string nameToken;
        public string unlockableName;
        public GameObject rootObject;
        public GameObjectActivation[] gameObjectActivations;
        public CharacterModel.RendererInfo[] rendererInfos;
        public MeshReplacement[] meshReplacements;
        public ProjectileGhostReplacement[] projectileGhostReplacements;
        public MinionSkinReplacement[] minionSkinReplacements;

        public struct GameObjectActivation
        {
        }

        public struct MeshReplacement
        {
            public Renderer renderer;
            public Mesh mesh;
        }

        public struct ProjectileGhostReplacement
        {
        }

        public struct MinionSkinReplacement
        {
        }
    }

    public class CharacterModel : MonoBehaviour
    {
        public struct RendererInfo
        {
            public Material defaultMaterial;
            public ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
            public Renderer renderer;
        }
    }
}
