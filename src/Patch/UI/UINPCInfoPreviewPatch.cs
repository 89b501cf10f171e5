/*
 * After an NPC preview updates its position, and only when the preview setting is on, adds a text
 * line with the NPC's three traits and recolors some labels. Trait names come from config: four
 * are tinted with rich-text color tags, and any lookup that throws shows an error text and is
 * logged. ChangePreviewColor colors the name label of women above a beauty threshold by trait 19,
 * marriage and dynamic beauty, and turns the grade label red for NPCs more than three grades above
 * the value PropertyData() returns.
 */
using HarmonyLib;
using System;
using UnityEngine;
using UnityEngine.UI;
using static MOD_Telvevik.Tool.GameDate;
using DataUnit;
using MOD_Telvevik.Tool;
using MOD_Telvevik.Tool.Melon;
using MOD_Telvevik.Tool.UI;

namespace MOD_Telvevik.Patch.UI
{
    [HarmonyPatch(typeof(UINPCInfoPreview), nameof(UINPCInfoPreview.UpdatePosi))]
    public static class UINPCInfoPreviewPatch
    {
        private static void Postfix(UINPCInfoPreview __instance)
        {
            if (ModStringTool.IsContainsValue(SettingType.preview))
            {
                int npcID = __instance.unitID;
                PropertyData npcData = PropertyData(npcID);
                // The format string expects three parts, matching the inner trait and the two
                // outer traits.
                string traitOutHint = string.Format("{0}|{1}|{2}", TraitIntToStr(new int[] { npcData.inTrait, npcData.outTrait1, npcData.outTrait2 }));
                MorePreviewShow(__instance.goInfoRoot.transform, traitOutHint);
                ChangePreviewColor(__instance);
            }
        }
        private static string[] TraitIntToStr(params int[] Trait)
        {
            // The array is sized for exactly three traits, matching the three-slot format.
            var strings = new string[3];
            for (int i = 0; i < Trait.Length; i++)
            {
                strings[i] = TraitIntToStr(Trait[i]);
            }
            return strings;
        }
        private static string TraitIntToStr(int TraitID)
        {
            // A missing config entry or any other exception becomes the error text instead of
            // breaking the postfix.
            return ExceptionAction(() =>
            {
                var text = GameTool.LS(g.conf.roleCreateCharacter.GetItem(TraitID).sc5asd_sd34);
                if (!string.IsNullOrEmpty(text))
                {
                    if (text == "无私" || text == "义气")
                    {
                        text = $"<color=green>{text}</color>";
                    }
                    else if (text == "邪恶" || text == "孤僻")
                    {
                        text = $"<color=yellow>{text}</color>";
                    }
                    return text;
                }
                else
                {
                    return "错误";
                }
            });
        }
        private static string ExceptionAction(Func<string> func)
        {
            try
            {
                return func();
            }
            catch (Exception e)
            {
                Message.Logger(e.Message, ConsoleColor.Magenta);
                return "错误";
            }
        }
        private static void MorePreviewShow(Transform transform, string s)
        {
            // The new text is sized like the root's second child. Passing false to SetParent makes
            // it take its position from the parent's local layout.
            Transform textTransform = CreateUI.NewText(s, transform.GetChild(1).GetComponent<RectTransform>().sizeDelta, 0, 16).transform;
            textTransform.SetParent(transform, false);
        }
        private static void ChangePreviewColor(UINPCInfoPreview __instance, int beauty = 450)
        {
            var npcData = PropertyData(__instance.unitID);
            bool isWomen = npcData.sex == UnitSexType.Woman;
            bool isGreatBeauty = npcData.beauty > beauty;
            Transform transform = __instance.goInfoRoot.transform;
            if (isWomen && isGreatBeauty)
            {
                // Trait id 19 counts if it is in either outer trait slot.
                bool isWicked = npcData.outTrait1 == 19 || npcData.outTrait2 == 19;
                bool isMarried = IsHaveMarried(__instance.unitID);
                var text = transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>();
                // A wicked unmarried woman keeps the default color; a wicked married woman turns
                // red. Otherwise the label is green when dynamic beauty exceeds 650, and yellow if
                // not.
                if (isWicked)
                {
                    if (isMarried)
                    {
                        text.color = Color.red;
                    }
                }
                else
                {
                    var isProud = WorldUnitDynData(__instance.unitID).beauty.value > 650;
                    text.color = isProud ? Color.green : Color.yellow;
                }
            }
            // Example: a grade-6 NPC against grade 2 is more than three above, so the grade label
            // turns red.
            if (npcData.gradeID > PropertyData().gradeID + 3)
            {
                transform.GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().color = Color.red;
            }
        }
    }
}
