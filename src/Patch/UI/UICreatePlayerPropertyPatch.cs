/*
 * Before the game rerolls creation properties, a new BornFeature reloads the locked lucks from the
 * ini file and records the player's current luck selection.
 */
using HarmonyLib;
using MOD_Telvevik.Tool;
using static MOD_Telvevik.Tool.ModStringTool;

namespace MOD_Telvevik.Patch.UI
{
    [HarmonyPatch(typeof(UICreatePlayerProperty))]
    public static class UICreatePlayerPropertyPatch
    {
        [HarmonyPatch(nameof(UICreatePlayerProperty.RandomProperty))]
        [HarmonyPrefix]
        private static void RandomProperty_Prefix(UICreatePlayerProperty __instance)
        {
            new BornFeature().LuckFeature(__instance);
        }
    }
}
