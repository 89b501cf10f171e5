using HarmonyLib;

namespace MOD_Telvevik.Patch.UI
{
    [HarmonyPatch(typeof(UICreatePlayerFacade))]
    public static class UICreatePlayerFacadePatch
    {
        /// <summary>
        /// Loads the saved looks when the step opens and shows each pick's beauty.
        /// </summary>
        [HarmonyPatch(nameof(UICreatePlayerFacade.Init))]
        [HarmonyPostfix]
        private static void Init_Postfix(UICreatePlayerFacade __instance)
        {
            PlayerFacadeData playerFacadeData = new PlayerFacadeData(__instance);
            if (ModMain.preferencesCategory.IsSaveLastCreatData.Value)
            {
                playerFacadeData.GetData();
            }
            playerFacadeData.ChangeShow(__instance.goItemRoot.transform);
        }

        /// <summary>
        /// Saves the looks when the player leaves the step.
        /// </summary>
        [HarmonyPatch(nameof(UICreatePlayerFacade.DestroyUI))]
        [HarmonyPrefix]
        private static void DestroyUI_Prefix(UICreatePlayerFacade __instance)
        {
            new PlayerFacadeData(__instance).SaveData();
        }
    }
}
