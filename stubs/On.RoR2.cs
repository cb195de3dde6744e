// Stand-in for the generated On.RoR2 hooks: hooks added to the event run around the game's
// SurvivorCatalog.Init, each getting the rest of the chain as orig.
namespace On.RoR2
{
    public static class SurvivorCatalog
    {
        public delegate void orig_Init();

        public delegate void hook_Init(orig_Init orig);

        public static event hook_Init Init;

        // The hook added last runs first and reaches the game's own body through the others.
        internal static void Run(orig_Init body)
        {
            orig_Init chain = body;
            if (Init != null)
            {
                foreach (hook_Init hook in Init.GetInvocationList())
                {
                    orig_Init next = chain;
                    chain = () => hook(next);
                }
            }
            chain();
        }
    }
}
