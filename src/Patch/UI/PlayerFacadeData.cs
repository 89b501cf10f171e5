/*
 * Saves and restores the player's appearance choices in the ini file and shows each option's
 * beauty. The constructor picks the man or woman item list by the player's sex and stores it,
 * together with that list's field name, in static properties used by every later call. SaveData,
 * GetData and ChangeShow all go through ChangeFacadeAction, which skips entries with no data or
 * zero beauty. For any other sex the list is null, a message is logged, and later calls do
 * nothing.
 */
using HarmonyLib;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MOD_Telvevik.Tool;
using MOD_Telvevik.Tool.Melon;
using static MOD_Telvevik.Tool.GameDate;

namespace MOD_Telvevik.Patch.UI
{
    internal class PlayerFacadeData
    {
        public PlayerFacadeData(UICreatePlayerFacade uICreatePlayerFacade)
        {
            Init(uICreatePlayerFacade);
        }

        private void Init(UICreatePlayerFacade uICreatePlayerFacade)
        {
            UnitSexType sex = PropertyData(uICreatePlayerFacade.createPlayer.playerData).sex;
            if (sex == UnitSexType.Man)
            {
                InitData(uICreatePlayerFacade.manDressItems, nameof(uICreatePlayerFacade.manDressItems));
            }
            else if (sex == UnitSexType.Woman)
            {
                InitData(uICreatePlayerFacade.womanDressItems, nameof(uICreatePlayerFacade.womanDressItems));
            }
            else
            {
                InitData(null, null, () => Message.Logger("人妖是怎么练成", System.ConsoleColor.Magenta));
            }
        }

        /// <summary>
        /// Static, so the list picked by the most recent constructor applies to all instances.
        /// </summary>
        public static Il2CppSystem.Collections.Generic.List<UICreatePlayerFacade.FacadeItemData> facadeItemDatas { get; private set; }
        public static string section { get; private set; }

        private void InitData(Il2CppSystem.Collections.Generic.List<UICreatePlayerFacade.FacadeItemData> ItemDatas, string sectionName, System.Action action = null)
        {
            facadeItemDatas = ItemDatas;
            // The section is the list's field name, so male and female choices are kept in
            // separate ini sections.
            section = sectionName;
            action?.Invoke();
        }

        public void SaveData()
        {
            ChangeFacadeAction(facadeItemDatas, (i) =>
            {
                // Each choice is keyed by its localized name and stored 1-based.
                ModStringTool.FindIniFile().SetString(section, GameTool.LS(facadeItemDatas[i].value.name), (facadeItemDatas[i].index + 1).ToString());
            });
            UITipItem.AddTip("保存数据到" + ModMain.preferencesCategory.SavePath.Value);
        }

        public void GetData()
        {
            ChangeFacadeAction(facadeItemDatas, (i) =>
            {
                var name = GameTool.LS(facadeItemDatas[i].value.name);
                // The default is the 1-based position of the highest-beauty value. Example:
                // beauties [10, 40, 40] give "2", because the stable sort and IndexOf both pick
                // the first 40.
                var defaultValue = (facadeItemDatas[i].values.IndexOf(facadeItemDatas[i].values.ToArray().ToList().OrderByDescending(x => x.beauty).ToList()[0]) + 1).ToString();
                int index = int.Parse(ModStringTool.FindIniFile().GetString(section, name, defaultValue)) - 1;
                // A saved index past the end of the values falls back to the first option.
                if (index < facadeItemDatas[i].values.Count)
                {
                    facadeItemDatas[i].index = index;
                }
                else
                {
                    facadeItemDatas[i].index = 0;
                }
            });
        }
        public void ChangeShow(Transform transform)
        {
            ChangeFacadeAction(facadeItemDatas, (i) =>
            {
                // Child i is assumed to be the row for entry i; the beauty is appended in
                // parentheses.
                transform.GetChild(i).Find("text").GetComponent<Text>().text += $"({facadeItemDatas[i]?.value?.beauty})";
            });
        }

        private void ChangeFacadeAction(Il2CppSystem.Collections.Generic.List<UICreatePlayerFacade.FacadeItemData> facadeItemDatas, System.Action<int> action)
        {
            if (facadeItemDatas != null)
            {
                for (int i = 0; i < facadeItemDatas.Count; i++)
                {
                    if (facadeItemDatas[i] == null || facadeItemDatas[i].value == null || facadeItemDatas[i].value.beauty == 0)
                    {
                        continue;
                    }
                    action(i);
                }
            }
        }
    }
}
