/*
 * With the select-max option on, the first count update of a dialog selects as many items as the
 * player can pay for, capped at maxCount. IsMax then turns false so later updates leave the
 * player's choice alone, and DestroyUI sets it back for the next dialog.
 */
using HarmonyLib;
using MOD_Telvevik.Tool;
using UnityEngine.UI;
using static MOD_Telvevik.Tool.GameDate;

namespace MOD_Telvevik.Patch.UI
{
    [HarmonyPatch(typeof(UIPropSelectCount))]
    public static class UIPropSelectCountPatch
    {
        public static bool IsMax = true;

        [HarmonyPatch(nameof(UIPropSelectCount.UpdateCountUI))]
        [HarmonyPostfix]
        private static void UpdateCountUI_Postfix(UIPropSelectCount __instance)
        {
            if (ModMain.preferencesCategory.IsSelectMax.Value && IsMax)
            {
                var myPropNum = UnitInfoData().propData.GetPropsNum(__instance.costPropID);
                if (__instance.oneCost != 0)
                {
                    // Example: 25 props at oneCost 10 gives 2, below a maxCount of 5, so 2 is
                    // selected.
                    int num = myPropNum / __instance.oneCost;
                    if (num < __instance.maxCount)
                    {
                        __instance.SetSelectCount(num);
                    }
                    else
                    {
                        __instance.SetSelectCount(__instance.maxCount);
                    }
                }
                else
                {
                    // A zero cost would make the division fail, so maxCount is used directly.
                    __instance.SetSelectCount(__instance.maxCount);
                }
                IsMax = !IsMax;
            }
        }
        [HarmonyPatch(nameof(UIPropSelectCount.DestroyUI))]
        [HarmonyPostfix]
        private static void DestroyUI_Postfix(UIPropSelectCount __instance)
        {
            if (ModMain.preferencesCategory.IsSelectMax.Value)
            {
                IsMax = true;
            }
        }
    }
}
