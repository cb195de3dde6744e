/*
 * Adds two extra skins to the game's Captain survivor using meshes and materials from an asset
 * bundle embedded in this assembly. At plugin load the bundle is registered with R2API under the
 * "@FemCaptainLemon" prefix, so later Resources.Load calls with that prefix read from it. A hook
 * on SurvivorCatalog.Init then runs the skin builder once the game has built its survivor list.
 * The builder appends both skins to the Captain model's ModelSkinController and writes the
 * enlarged array into BodyCatalog so the catalog's entry for the body holds the added skins.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using BepInEx;
using R2API;
using R2API.Utils;
using RoR2;
namespace FemCaptain
{
    /// <summary>
    /// R2API must load before this plugin, and the four listed submodules must be active for the
    /// resource provider, skin, prefab and survivor calls. Every player in a multiplayer session
    /// needs the mod, but their mod versions may differ.
    /// </summary>
    [BepInDependency("com.bepis.r2api")]
    [BepInPlugin("com.quavaTo.FemCaptainLemon", "Lemon Fem Captain Skin", "1.0.0")]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.DifferentModVersionsAreOk)]
    [R2APISubmoduleDependency(nameof(ResourcesAPI), nameof(LoadoutAPI), nameof(PrefabAPI), nameof(SurvivorAPI))]
    public class FemCaptainLemon : BaseUnityPlugin
    {
        /// <summary>
        /// Registers the bundle before installing the hook, so every prefixed Resources.Load in
        /// AddFemCaptainLemonSkin can resolve when the hook fires.
        /// </summary>
        private void Awake()
        {
            //OTHERASSET - Asset Stuffs
            using (Stream assets = Assembly.GetExecutingAssembly().GetManifestResourceStream("FemCaptainLemon.femcaplemon"))
            {
                // The manifest resource name has to match the embedded bundle's name exactly, or
                // no bundle is obtained and none of the skin's assets will load.
                AssetBundle main = AssetBundle.LoadFromStream(assets); 
                // From here on, any Resources.Load path that starts with "@FemCaptainLemon:" is
                // looked up in this bundle; the text after the colon is the asset path inside the
                // bundle.
                ResourcesAPI.AddProvider(new AssetBundleResourcesProvider("@FemCaptainLemon", main));
            }
            // The skins need the Captain SurvivorDef, which exists only after SurvivorCatalog has
            // initialised, so the work runs from this hook rather than directly in Awake.
            On.RoR2.SurvivorCatalog.Init += (orig) =>
            {
                // The original Init runs first so the catalog is populated before GetSurvivorDef
                // is called.
                orig();
                // Runs once for each SurvivorCatalog.Init call; every call appends two more skins
                // to the controller.
                AddFemCaptainLemonSkin();
            };
        }

        /// <summary>
        /// Builds two SkinDefInfo descriptions that share one model and one renderer layout,
        /// converts them with LoadoutAPI.CreateNewSkinDef, and appends them after the existing
        /// skins. Both reuse the same seven renderers in the same index order, so the materials and
        /// meshes at a given index always belong to the same renderer.
        /// </summary>
        void AddFemCaptainLemonSkin()
        {
            SurvivorDef captainDef = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Captain);
            GameObject bodyPrefab = captainDef.bodyPrefab;
            // Passing true includes inactive children. The code below reads indices 0 through 6,
            // so it relies on at least seven renderers in a fixed order; with fewer, the indexing
            // throws.
            Renderer[] currentRenderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);
            // The model that owns the skin controller is the root every skin is applied to;
            // GetComponentInChildren takes the first controller found under the body prefab.
            ModelSkinController controller = bodyPrefab.GetComponentInChildren<ModelSkinController>();
            GameObject model = controller.gameObject;
            
            // Layers on the current first skin through BaseSkins, so anything not overridden here
            // keeps that skin's settings. The empty activation, projectile ghost and minion arrays
            // mean the skin toggles no objects and swaps no projectiles or minions.
            LoadoutAPI.SkinDefInfo casualSkin = new LoadoutAPI.SkinDefInfo
            {
                Icon = LoadoutAPI.CreateSkinIcon(Color.black, Color.yellow, Color.red, Color.gray),
                Name = "LEMONCAPTAINFEM_SKIN",
                NameToken = "Casual Friday",
                RootObject = model,
                BaseSkins = new SkinDef[]
                {
                    controller.skins[0]
                },
                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Each entry assigns a bundle material to the renderer with the same
                        // index. Renderers 0, 1 and 6 share matCaptain, and 4 and 5 share
                        // matCaptainRobotBits, so a change to one of those materials affects
                        // several parts.
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptain.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[0]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptain.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[1]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptainArmor.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[2]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptainJacket.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[3]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptainRobotBits.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[4]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptainRobotBits.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[5]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptain.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[6]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[]
                {
                    new SkinDef.MeshReplacement
                    {
                        // Mesh entries use the same renderer indices as the material entries
                        // above. Renderers 1 and 6 both get the asset at captain/null.mesh, while
                        // the other five get meshes from the lemon folder.
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/lemon/Captain.mesh"),
                        renderer = currentRenderers[0]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/null.mesh"),
                        renderer = currentRenderers[1]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/lemon/CaptainChestArmor.mesh"),
                        renderer = currentRenderers[2]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/lemon/CaptainCoat.mesh"),
                        renderer = currentRenderers[3]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/lemon/CaptainGunArm.mesh"),
                        renderer = currentRenderers[4]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/lemon/CaptainHead.mesh"),
                        renderer = currentRenderers[5]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/null.mesh"),
                        renderer = currentRenderers[6]
                    }
                },
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[]
                {
                
                },
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[]
                {

                }
            };

            // Uses the same base skin, renderers and meshes as the casual skin. It differs only in
            // its icon colours, names and the "Alt" variants of every material, so any mesh change
            // has to be made in both blocks.
            LoadoutAPI.SkinDefInfo admiralSkin = new LoadoutAPI.SkinDefInfo
            {
                Icon = LoadoutAPI.CreateSkinIcon(Color.white, new Color(0.882f, 0.803f, 0.419f), Color.cyan, Color.yellow),
                Name = "LEMONCAPTAINFEMADMIRAL_SKIN",
                NameToken = "Snazzy",
                RootObject = model,
                BaseSkins = new SkinDef[]
                {
                    controller.skins[0]
                },
                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {

                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // Same pairing as the casual skin: renderers 0, 1 and 6 share
                        // matCaptainAlt, and 4 and 5 share matCaptainRobotBitsAlt.
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptainAlt.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[0]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptainAlt.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[1]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptainArmorAlt.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[2]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptainJacketAlt.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[3]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptainRobotBitsAlt.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[4]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptainRobotBitsAlt.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[5]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptainAlt.mat"),
                        defaultShadowCastingMode = ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = currentRenderers[6]
                    }
                },
                MeshReplacements = new SkinDef.MeshReplacement[]
                {
                    new SkinDef.MeshReplacement
                    {
                        // Identical mesh list to the casual skin, index by index.
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/lemon/Captain.mesh"),
                        renderer = currentRenderers[0]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/null.mesh"),
                        renderer = currentRenderers[1]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/lemon/CaptainChestArmor.mesh"),
                        renderer = currentRenderers[2]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/lemon/CaptainCoat.mesh"),
                        renderer = currentRenderers[3]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/lemon/CaptainGunArm.mesh"),
                        renderer = currentRenderers[4]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/lemon/CaptainHead.mesh"),
                        renderer = currentRenderers[5]
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = Resources.Load<Mesh>("@FemCaptainLemon:Assets/captain/null.mesh"),
                        renderer = currentRenderers[6]
                    }
                },
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[]
                {
                
                },
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[]
                {

                }
            };

            // Array.Resize allocates a new array one slot longer, copies the old entries and
            // stores it back into controller.skins. For example, a controller with 2 skins now has
            // length 3, and the casual skin goes into index 2.
            Array.Resize(ref controller.skins, controller.skins.Length + 1);
            // The base skin reference, skins[0], was captured while the infos were built, and the
            // resize keeps index 0 unchanged, so the base is still the original first skin.
            controller.skins[controller.skins.Length - 1] = LoadoutAPI.CreateNewSkinDef(casualSkin);

            // A second resize puts the admiral skin last. Continuing the example, the length
            // becomes 4 and this skin sits at index 3, so the order of the two appends sets their
            // order in the skin list.
            Array.Resize(ref controller.skins, controller.skins.Length + 1);
            controller.skins[controller.skins.Length - 1] = LoadoutAPI.CreateNewSkinDef(admiralSkin);

            // Reads BodyCatalog's non-public static "skins" field by name through R2API's
            // reflection helper. It holds one skin array per body index, and a rename of that
            // field would break this lookup.
            SkinDef[][] allSkins = Reflection.GetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins");
            // The resizes replaced controller.skins with a new array, so any earlier reference to
            // the old array does not include the added skins. This puts the new array into the
            // catalog entry at the Captain body's index.
            allSkins[BodyCatalog.FindBodyIndex(bodyPrefab)] = controller.skins;
            // Writes the updated outer array back into the same static field.
            Reflection.SetFieldValue<SkinDef[][]>(typeof(BodyCatalog), "skins", allSkins);
        }
    }
}
