using System.IO;
using System.Linq;
using MelonLoader;
using MOD_Telvevik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The game's part for the tests: the mod loaded once as the loader does, and for each test a new
    /// world (the player, sects, areas), a new UI and a new ini file.
    /// </summary>
    public static class Harness
    {
        public static MapBuildSchool qingyun, qingyunBranch, tianyin;

        static Harness() => MelonHandler.LoadMod(typeof(ModMain).Assembly);

        public static void Reset()
        {
            var preferences = ModMain.preferencesCategory;
            preferences.SavePath.Value = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "test.ini");
            (preferences.IsSaveLastCreatData.Value, preferences.IsAbleSelectFateFeature.Value, preferences.IsSelectMax.Value) = (true, false, true);
            (g.world, g.data, g.ui) = (new WorldMgr(), new DataMgr(), new UIMgr());
            UITipItem.tips.Clear();
            qingyun = School("s1", "青云宗", null);
            qingyunBranch = School("s2", "青云分舵", qingyun);
            tianyin = School("s3", "天音寺", null);
            g.world.playerUnit = Unit("1", "玩家", UnitSexType.Man, 1);
        }

        static MapBuildSchool School(string id, string name, MapBuildSchool mainSchool)
        {
            var school = new MapBuildSchool { name = name, mainSchool = mainSchool };
            school.buildData.id = id;
            g.world.build.allBuild.Add(school);
            return school;
        }

        public static WorldUnitBase Unit(string unitID, string name, UnitSexType sex = UnitSexType.Man, int gradeID = 1, int beauty = 100)
        {
            return g.world.unit.CreateUnit(unitID, name, sex, gradeID, beauty);
        }

        /// <summary>The NPC list of every NPC in the world, updated as the game does.</summary>
        public static UINPCUnitInfoListItem ListItem()
        {
            var listItem = new GameObject("NPCUnitInfoListItem").AddComponent<UINPCUnitInfoListItem>();
            listItem.units.AddRange(g.world.unit.GetUnits(false));
            listItem.UpdateUI();
            return listItem;
        }

        /// <summary>Presses the NPC list's find button and returns the search window.</summary>
        public static UITextInfo OpenWindow()
        {
            ListItem().btnFind.onClick.Invoke();
            return g.ui.GetUI<UITextInfo>(UIType.TextInfo);
        }

        public static Toggle[] Row(this UITextInfo window, string name)
        {
            Transform toggles = window.transform.Find($"SearchFilters/{name}/goToggles");
            return Enumerable.Range(0, toggles.childCount).Select(i => toggles.GetChild(i).GetComponent<Toggle>()).ToArray();
        }

        public static string Label(this Toggle toggle) => toggle.GetComponentInChildren<Text>().text;

        /// <summary>Clicks the row's single toggles so that exactly the named ones are on.</summary>
        public static void Pick(this UITextInfo window, string name, params string[] labels)
        {
            foreach (var toggle in window.Row(name).Skip(1))
            {
                toggle.isOn = labels.Contains(toggle.Label());
            }
        }

        public static void Type(this UITextInfo window, string text)
        {
            var input = window.GetComponentInChildren<InputField>();
            input.text = text;
            input.onEndEdit.Invoke(text);
        }

        /// <summary>Presses 确定 and returns the names listed, or none when nothing was found.</summary>
        public static string[] Search(this UITextInfo window, string text = null)
        {
            if (text != null)
            {
                window.Type(text);
            }
            g.ui.CloseUI(UIType.NPCSearch);
            window.goButtonRoot.Find("确定").GetComponent<Button>().onClick.Invoke();
            var search = g.ui.GetUI<UINPCSearch>(UIType.NPCSearch);
            return search == null ? new string[0] : search.units.Select(x => x.data.unitData.propertyData.GetName()).OrderBy(x => x).ToArray();
        }
    }
}
