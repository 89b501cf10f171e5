/*
 * Keeps a list of locked luck ids in an ini file and applies it to the random features the
 * character creator generates. The constructor reloads the list into static properties, so every
 * instance shares whatever was read last. LuckFeature records the player's currently selected
 * lucks when the save-last option is on. RandomFeature then writes those ids into the generated
 * result and, if enabled, adds a random type-3 feature when none is present. Ids that fail to
 * resolve are reported, dropped and saved back.
 */
using MelonLoader;
using MOD_Telvevik.Tool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static MOD_Telvevik.Tool.ModStringTool;

namespace MOD_Telvevik.Patch.UI
{
    internal class BornFeature
    {
        private static IniFile iniFile { get; set; }
        /// <summary>
        /// Locked ids are kept as strings in the order they were selected; the order decides which
        /// result slot each one fills.
        /// </summary>
        private static List<string> LockBornLuckS { get; set; }
        private static string Section = "LockBornLuck";
        private static string name = "锁定的气运";
        public BornFeature()
        {
            iniFile = FindIniFile();
            // If the stored value is empty, Split yields one empty element, which ChageBornFeature
            // later reports as invalid and removes.
            LockBornLuckS = ReadDate(iniFile).Split('|').ToList();
        }
        private void WriteDate(IniFile iniFile, List<string> LockBornLuckS)
        {
            iniFile.SetString(Section, name, string.Join("|", LockBornLuckS));
        }
        private string ReadDate(IniFile iniFile)
        {
            // Falls back to a fixed pair of ids when the key is absent.
            return iniFile.GetString(Section, name, "2426|1720");
        }
        public void LuckFeature(UICreatePlayerProperty __instance)
        {
            // Runs only with the option on and at least one selected luck, so an empty selection
            // leaves the previously saved list untouched.
            if (ModMain.preferencesCategory.IsSaveLastCreatData.Value && __instance.selectLuck.Count != 0)
            {
                LockBornLuckS.Clear();
                foreach (var luck in __instance.selectLuck)
                {
                    LockBornLuckS.Add(luck.luckConf.id.ToString());
                    // The file is rewritten once per luck, so after the loop it holds the complete
                    // list.
                    WriteDate(iniFile, LockBornLuckS);
                }
            }
        }

        /// <summary>
        /// count is the locked list length capped at __1, and it is taken before ChageBornFeature
        /// removes invalid ids. Locked features are applied first so that BornFateFeature can
        /// choose its slot after them.
        /// </summary>
        public void RandomFeature(ConfRoleCreateFeature __instance, ref Il2CppSystem.Collections.Generic.List<ConfRoleCreateFeatureItem> __result, int __1)
        {
            int count = LockBornLuckS.Count;
            if (count > __1)
            {
                count = __1;
            }
            if (ModMain.preferencesCategory.IsSaveLastCreatData.Value)
            {
                ChageBornFeature(__result);
            }
            if (ModMain.preferencesCategory.IsAbleSelectFateFeature.Value)
            {
                BornFateFeature(__result, count, __1);
            }
        }

        /// <summary>
        /// Returns true when the id is not numeric or has no config entry. On a failed parse, id is
        /// 0.
        /// </summary>
        private bool isRemoveLockBornLuckS(string luckID, out int id)
        {
            var notNumber = !int.TryParse(luckID, out id);
            var noItem = g.conf.roleCreateFeature.GetItem(id) == null;
            return notNumber || noItem;
        }

        /// <summary>
        /// Places each valid locked item at slot i - j, where j counts the invalid ids skipped so
        /// far, until the slots are full. If the item already sits elsewhere, the displaced entry
        /// swaps into that slot, so no item appears twice. Invalid ids are reported, removed and
        /// saved back.
        /// </summary>
        private void ChageBornFeature(Il2CppSystem.Collections.Generic.List<ConfRoleCreateFeatureItem> __result)
        {
            List<string> luckIDs = new();
            int j = 0;
            // Example: locked ["5","x","7"] with 2 slots. i=0 fills slot 0; "x" is invalid, so
            // j=1; i=2 fills slot 1; then i-j reaches 2 and the loop stops.
            for (int i = 0; i < LockBornLuckS.Count && i - j < __result.Count; i++)
            {
                var luckID = LockBornLuckS[i];
                if (!isRemoveLockBornLuckS(luckID, out int id))
                {
                    var item = g.conf.roleCreateFeature.GetItem(id);
                    if (__result.Contains(item))
                    {
                        __result[__result.IndexOf(item)] = __result[i - j];
                    }
                    __result[i - j] = item;
                }
                else
                {
                    UITipItem.AddTip("无效气运ID:" + luckID);
                    luckIDs.Add(luckID);
                    j++;
                }
            }
            if (luckIDs.Count > 0)
            {
                // RemoveAll drops every copy of each invalid string, duplicates included, and the
                // write makes the cleanup persist.
                LockBornLuckS.RemoveAll(x => luckIDs.Contains(x));
                WriteDate(iniFile, LockBornLuckS);
            }
        }

        private void BornFateFeature(Il2CppSystem.Collections.Generic.List<ConfRoleCreateFeatureItem> __result, int count, int __1)
        {
            var result = __result.ToArray().ToList();
            // The fate feature is added only when the result has no type-3 entry, so it is never
            // added twice.
            var hasFateFeature = result.Exists(x => x.type == 3);
            if (!hasFateFeature)
            {
                ConfRoleCreateFeatureItem confItem = GetFeature(3);
                // The description comes from the fate-feature config entry with the same id.
                confItem.introduceText = g.conf.fateFeature.GetItem(confItem.id).desc;
                int j;
                if (!ModMain.preferencesCategory.IsSaveLastCreatData.Value)
                {
                    j = 0;
                }
                else
                {
                    // The fate feature goes right after the locked ones. Example: with __1=3,
                    // count 2 gives slot 2, and count 3 also gives slot 2, overwriting the last
                    // locked feature.
                    j = count == __1 ? __1 - 1 : count;
                }
                __result[j] = confItem;
            }
        }

        /// <summary>
        /// Candidates must match the type and the duration string, have a localized name other than
        /// empty or "0", have an effect different from the given one, and have a fate-feature
        /// entry. One of them is picked at random.
        /// </summary>
        private ConfRoleCreateFeatureItem GetFeature(int Type, string duration = "-1", string effect = null)
        {
            var luckSource = new List<ConfRoleCreateFeatureItem>();
            foreach (var item in g.conf.roleCreateFeature._allConfList)
            {
                var name = GameTool.LS(item.name);
                bool noName = string.IsNullOrEmpty(name) || name == "0";
                bool hasFateFeature = g.conf.fateFeature.GetItem(item.id) != null;
                if (item.type == Type && !noName && item.duration == duration && item.effect != effect && hasFateFeature)
                {
                    luckSource.Add(item);
                }

            }
            int index = CommonTool.Random(0, luckSource.Count);
            return luckSource[index];
        }
    }
}
