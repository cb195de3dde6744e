/*
 * Checks the plug-in's work through the host. The static body field runs Host.Start once, before
 * any test, so all tests read one shared catalog state. One test loads a material by its bundle
 * prefix. The others check each added outfit's name, token, base skin, root, icon edge colours,
 * and per-renderer material and mesh names, and that the skin controller and BodyCatalog share one
 * array.
 */
using Example;
using RoR2;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PluginTests
    {
        // The plug-in's hook stays on a static event, so the host starts once for all tests.
        private static readonly GameObject body = Host.Start();

        /// <summary>
        /// Expected mesh names by renderer slot, the same for both outfits.
        /// </summary>
        private static readonly string[] meshes = { "Captain", "null", "CaptainChestArmor", "CaptainCoat", "CaptainGunArm", "CaptainHead", "null" };

        [Fact]
        public void LoadingRegistersTheBundleUnderItsPrefix()
        {
            Material loaded = Resources.Load<Material>("@FemCaptainLemon:Assets/captain/matCaptain.mat");

            Assert.NotNull(loaded);
            // Bundle assets are made once per path and then kept, so Same holds only if the
            // plug-in loaded this material through the same prefix and path.
            Assert.Same(loaded, Outfit(1).rendererInfos[0].defaultMaterial);
        }

        [Fact]
        public void CasualFridayFollowsTheDefaultSkin()
        {
            AssertOutfit(1, "LEMONCAPTAINFEM_SKIN", "Casual Friday",
                new[] { Color.black, Color.yellow, Color.red, Color.gray },
                new[] { "matCaptain", "matCaptain", "matCaptainArmor", "matCaptainJacket", "matCaptainRobotBits", "matCaptainRobotBits", "matCaptain" });
        }

        [Fact]
        public void SnazzyFollowsCasualFridayAndIsWrittenBackToTheCatalog()
        {
            AssertOutfit(2, "LEMONCAPTAINFEMADMIRAL_SKIN", "Snazzy",
                new[] { Color.white, new Color(0.882f, 0.803f, 0.419f), Color.cyan, Color.yellow },
                new[] { "matCaptainAlt", "matCaptainAlt", "matCaptainArmorAlt", "matCaptainJacketAlt", "matCaptainRobotBitsAlt", "matCaptainRobotBitsAlt", "matCaptainAlt" });
            ModelSkinController controller = body.GetComponentInChildren<ModelSkinController>();
            Assert.Equal(3, controller.skins.Length);
            // Same, not Equal: the catalog row must be the controller's own array, holding the
            // default skin and the two added outfits.
            Assert.Same(controller.skins, BodyCatalog.GetBodySkins(BodyCatalog.FindBodyIndex(body)));
        }

        private static SkinDef Outfit(int index)
        {
            return BodyCatalog.GetBodySkins(BodyCatalog.FindBodyIndex(body))[index];
        }

        private static void AssertOutfit(int index, string name, string nameToken, Color[] icon, string[] materials)
        {
            ModelSkinController controller = body.GetComponentInChildren<ModelSkinController>();
            SkinDef skin = Outfit(index);
            Assert.Same(controller.skins[index], skin);
            Assert.Equal(name, skin.name);
            Assert.Equal(nameToken, skin.nameToken);
            Assert.Equal(new[] { controller.skins[0] }, skin.baseSkins);
            Assert.Same(controller.gameObject, skin.rootObject);
            // On the 128-pixel icon the top sample (64, 127) has y > x and y > 127 - 64, so it
            // reads the top triangle's colour; the other three samples land likewise in their own
            // triangles.
            Assert.Equal(icon, Host.IconColours(skin.icon));

            Renderer[] renderers = body.GetComponentsInChildren<Renderer>(true);
            for (int slot = 0; slot < renderers.Length; slot++)
            {
                // Renderers come back depth first, Renderer0 to Renderer6, so slot is also the
                // index into materials and meshes.
                Assert.Same(renderers[slot], skin.rendererInfos[slot].renderer);
                Assert.Equal(materials[slot], skin.rendererInfos[slot].defaultMaterial?.name);
                Assert.Same(renderers[slot], skin.meshReplacements[slot].renderer);
                Assert.Equal(meshes[slot], skin.meshReplacements[slot].mesh?.name);
            }
            // Slots 1 and 6 both take the bundle's one null.mesh asset.
            Assert.Same(skin.meshReplacements[1].mesh, skin.meshReplacements[6].mesh);
        }
    }
}
