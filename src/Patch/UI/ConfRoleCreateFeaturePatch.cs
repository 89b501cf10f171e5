using HarmonyLib;

namespace MOD_Telvevik.Patch.UI
{
    [HarmonyPatch(typeof(ConfRoleCreateFeature), nameof(ConfRoleCreateFeature.RandomItems))]
    public static class ConfRoleCreateFeaturePatch
    {
        /// <summary>
        /// Puts the locked born lucks, and a fate luck when enabled, among the rolled ones. __1 is
        /// the slot count.
        /// </summary>
        private static void Postfix(ConfRoleCreateFeature __instance, ref Il2CppSystem.Collections.Generic.List<ConfRoleCreateFeatureItem> __result, int __1)
        {
            new BornFeature().RandomFeature(__instance, ref __result, __1);
        }
    }
}
