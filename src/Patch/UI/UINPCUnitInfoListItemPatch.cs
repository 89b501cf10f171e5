/*
 * When the sort setting is on, reorders the NPC list in place after the game sorts it. Hero and
 * pre-hero units stay first in their original order; the rest are ordered by sex value, then
 * grade, then beauty, each descending. The UpdateUI postfix stores the list item globally, reloads
 * the search conditions, and points the find button at the mod's search UI.
 */
using HarmonyLib;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;
using static MOD_Telvevik.Tool.GameDate;
using MOD_Telvevik.Tool;
using MOD_Telvevik.Tool.UI;

namespace MOD_Telvevik.Patch.UI
{
    [HarmonyPatch(typeof(UINPCUnitInfoListItem))]
    public static class UINPCUnitInfoListItemPatch
    {
        [HarmonyPatch(nameof(UINPCUnitInfoListItem.SortUnit))]
        [HarmonyPostfix]
        private static void SortUnit_Postfix(Il2CppSystem.Collections.Generic.List<WorldUnitBase> __0)
        {
            if (ModStringTool.IsContainsValue(SettingType.sort))
            {
                var newSortResultList = new List<WorldUnitBase>();
                var OthersResultList = new List<WorldUnitBase>();

                foreach (var worldUnit in __0)
                {
                    if (worldUnit.IsHero() || worldUnit.IsPreHero())
                    {
                        newSortResultList.Add(worldUnit);
                        continue;
                    }
                    OthersResultList.Add(worldUnit);
                }

                var SortList = OthersResultList.OrderByDescending(x => WorldUnitDynData(x).sex.value)
                    .ThenByDescending(x => WorldUnitDynData(x).gradeID.value)
                    .ThenByDescending(x => x.data.unitData.propertyData.beauty);

                newSortResultList.AddRange(SortList);

                // The items are written back into the same list so the caller sees the new order.
                // Every unit went into exactly one of the two lists, so the counts match.
                for (int i = 0; i < __0.Count; i++)
                {
                    __0[i] = newSortResultList[i];
                }
            }
        }
        [HarmonyPatch(nameof(UINPCUnitInfoListItem.UpdateUI))]
        [HarmonyPostfix]
        private static void UpdateUI_Postfix(UINPCUnitInfoListItem __instance)
        {
            GameUI.uINPCUnitInfoListItem = __instance;
            ModMain.uISeachNpcCondition.conditionList.loadList();
            UnityAction unityAction = new System.Action(ModMain.uISeachNpcCondition.CreateSearchUI);
            // Clearing first keeps repeated UpdateUI calls from adding the handler more than once.
            __instance.btnFind.onClick.RemoveAllListeners();
            __instance.btnFind.onClick.AddListener(unityAction);
        }
    }
}
