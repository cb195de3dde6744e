// The start: does the host's part that the game and BepInEx play, then prints the captain's skins.
using System;
using RoR2;
using UnityEngine;

namespace Example
{
    public static class Host
    {
        // Builds the captain's body, loads the plug-in as BepInEx does and runs the game's
        // survivor catalog init. The plug-in's hook stays on a static event, so call this once.
        public static GameObject Start()
        {
            GameObject body = new GameObject("CaptainBody");
            GameObject model = body.AddChild("mdlCaptain");
            model.AddComponent<ModelSkinController>().skins = new SkinDef[]
            {
                new SkinDef { name = "skinCaptainDefault", nameToken = "CAPTAIN_SKIN_DEFAULT_NAME" }
            };
            for (int slot = 0; slot < 7; slot++)
            {
                model.AddChild("Renderer" + slot).AddComponent<Renderer>();
            }
            BodyCatalog.SetBodyPrefabs(new[] { body });

            new GameObject("BepInEx_Manager").AddComponent<FemCaptain.FemCaptainLemon>();
            SurvivorCatalog.Init(new SurvivorDef { bodyPrefab = body });
            return body;
        }

        // The colours at the middle of the icon's top, right, bottom and left edges.
        public static Color[] IconColours(Sprite icon)
        {
            Texture2D texture = icon.texture;
            int last = texture.width - 1;
            int middle = texture.width / 2;
            return new[]
            {
                texture.GetPixel(middle, last),
                texture.GetPixel(last, middle),
                texture.GetPixel(middle, 0),
                texture.GetPixel(0, middle)
            };
        }
    }

    public static class Program
    {
        public static void Main()
        {
            GameObject body = Host.Start();
            foreach (SkinDef skin in BodyCatalog.GetBodySkins(BodyCatalog.FindBodyIndex(body)))
            {
                Console.WriteLine($"{skin.name} \"{skin.nameToken}\"");
                if (skin.icon != null)
                {
                    Console.WriteLine("  icon (top, right, bottom, left): " + string.Join(", ", Host.IconColours(skin.icon)));
                }
                for (int slot = 0; slot < (skin.rendererInfos?.Length ?? 0); slot++)
                {
                    CharacterModel.RendererInfo info = skin.rendererInfos[slot];
                    Mesh mesh = Array.Find(skin.meshReplacements, replacement => replacement.renderer == info.renderer).mesh;
                    Console.WriteLine($"  slot {slot} {info.renderer.gameObject.name}: material {info.defaultMaterial?.name ?? "missing"}, mesh {mesh?.name ?? "missing"}");
                }
            }
        }
    }
}
