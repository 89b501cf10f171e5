/*
 * Tests the options in the 设置 row, each first saved through the window as a player would. The
 * options are the alternative list sort, the preview's trait line and colours, talent optimisation
 * by learnt skills, filtering charm by base beauty, silencing tips and popups, and the preselected
 * count in the prop count dialog.
 */
using System.Linq;
using DataUnit;
using UnityEngine;
using UnityEngine.UI;
using MOD_Telvevik;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        /// <summary>Picks the settings in the 设置 row and saves them with 确定, as a player does.</summary>
        static void Save(params string[] settings)
        {
            var window = Harness.OpenWindow();
            window.Pick("设置", settings);
            window.Search();
            g.ui.CloseUI(UIType.TextInfo);
        }

        /// <summary>
        /// Reads names in the list item's current order, so the asserts check the sort as well as
        /// the membership.
        /// </summary>
        static string[] Names(UINPCUnitInfoListItem listItem) => listItem.units.Select(x => x.data.unitData.propertyData.GetName()).ToArray();

        [Fact]
        public void Sort_PutsHeroesFirst_ThenTheRestBySexGradeAndBaseBeauty()
        {
            Harness.Reset();
            Harness.Unit("11", "男三", UnitSexType.Man, 3);
            g.data.world.heroUnitID.Add(Harness.Unit("12", "天骄").data.unitData.unitID);
            g.data.world.preHeroUnitID.Add(Harness.Unit("13", "人杰").data.unitData.unitID);
            Harness.Unit("14", "女一", UnitSexType.Woman, 1, 100).data.dynUnitData.beauty.value = 900;
            Harness.Unit("15", "女美", UnitSexType.Woman, 1, 500);
            Harness.Unit("16", "女二", UnitSexType.Woman, 2);
            // Without 修改排序, this is the order the list item yields.
            Assert.Equal(new[] { "男三", "女二", "天骄", "人杰", "女一", "女美" }, Names(Harness.ListItem()));

            Save("修改排序");
            // With it, heroes come first, then pre-heroes, then women by grade descending. Within
            // grade 1, base beauty 500 beats base 100, even though 女一's dynamic beauty is 900. The
            // man of grade 3 comes last.
            Assert.Equal(new[] { "天骄", "人杰", "女二", "女美", "女一", "男三" }, Names(Harness.ListItem()));
        }

        [Fact]
        public void Preview_ShowsTheTraitLine_AndColoursTheNameAndGrade()
        {
            Harness.Reset();
            var loyal = Harness.Unit("21", "贞女", UnitSexType.Woman, 5, 500).data.unitData.propertyData;
            loyal.outTrait1 = 19;
            var wife = Harness.Unit("22", "人妻", UnitSexType.Woman, 1, 500).data.unitData;
            (wife.propertyData.outTrait1, wife.relationData.married) = (19, new Il2CppSystem.Collections.Generic.List<string> { "1" });
            Harness.Unit("23", "艳女", UnitSexType.Woman, 1, 500).data.dynUnitData.beauty.value = 700;

            // Builds a fresh preview for the unit and lays it out, returning the root whose child
            // lines the asserts count and read.
            Transform Preview(int unitID)
            {
                var preview = new GameObject("NPCInfoPreview").AddComponent<UINPCInfoPreview>();
                preview.unitID = unitID;
                preview.UpdatePosi();
                return preview.goInfoRoot.transform;
            }
            Color NameColor(Transform root) => root.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().color;
            // Without the option the preview has five lines. 预览性格 adds a sixth holding the
            // coloured trait text.
            Assert.Equal(5, Preview(21).childCount);

            Save("预览性格");
            var root = Preview(21);
            Assert.Equal("<color=green>无私</color>|忠贞|<color=yellow>孤僻</color>", root.GetChild(5).GetComponent<Text>().text);
            Assert.Equal(Color.red, NameColor(root));
            Assert.Equal(Color.red, root.GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().color);
            // Same base beauty 500, yet the married woman's name is white while 艳女's, with dynamic
            // beauty 700, is green.
            Assert.Equal(Color.white, NameColor(Preview(22)));
            Assert.Equal(Color.green, NameColor(Preview(23)));
        }

        [Fact]
        public void TalentOptimize_FiltersByTheKindsOfTheLearntSkills()
        {
            Harness.Reset();
            var unit = Harness.Unit("11", "剑修");
            // A sword basis of 50 lets the unit pass 剑修 while optimisation is off.
            unit.data.dynUnitData.basisSword.value = 50;
            unit.data.unitData.allActionMartial.Add("刀法", new ActionMartialData { data = new PropsData { values = new[] { 0, 0, 0, 0, 12111 } } });
            var window = Harness.OpenWindow();
            window.Pick("流派", "剑修");
            Assert.Equal(new[] { "剑修" }, window.Search());

            // With 流派优化 the learnt skill's fifth value decides instead, so the unit drops out of
            // 剑修 and matches 刀修.
            window.Pick("设置", "流派优化");
            Assert.Empty(window.Search());
            window.Pick("流派", "刀修");
            Assert.Equal(new[] { "剑修" }, window.Search());
        }

        [Fact]
        public void AuthenticCharm_FiltersByTheBaseBeauty()
        {
            Harness.Reset();
            // Base beauty 100 under dynamic 700 passes 倾城 until 识破谎颜 switches the row to base
            // beauty, where it only passes 平平.
            Harness.Unit("11", "假美", beauty: 100).data.dynUnitData.beauty.value = 700;
            var window = Harness.OpenWindow();
            window.Pick("魅力", "倾城");
            Assert.Equal(new[] { "假美" }, window.Search());

            window.Pick("设置", "识破谎颜");
            Assert.Empty(window.Search());
            window.Pick("魅力", "平平");
            Assert.Equal(new[] { "假美" }, window.Search());
        }

        [Fact]
        public void NoTips_SilencesTheRowTipAndThePopups()
        {
            Harness.Reset();
            // After 不再提醒 is saved, neither the empty-row tip nor the select-all popup appears.
            Save("不再提醒");
            UITipItem.tips.Clear();
            var window = Harness.OpenWindow();
            window.Row("种族")[0].isOn = false;
            window.Row("无性格")[0].isOn = true;
            Assert.Empty(UITipItem.tips);
            Assert.Null(g.ui.GetUI<UICheckPopup>(UIType.CheckPopup));
        }

        [Fact]
        public void PropSelectCount_PreselectsTheAffordableCountOnceADialog()
        {
            Harness.Reset();
            g.world.playerUnit.data.unitData.propData.allProps.Add(new PropsData { propsID = 9001, propsCount = 25 });
            UIPropSelectCount Dialog(int oneCost, int maxCount)
            {
                var dialog = new GameObject("PropSelectCount").AddComponent<UIPropSelectCount>();
                (dialog.costPropID, dialog.oneCost, dialog.maxCount) = (9001, oneCost, maxCount);
                dialog.UpdateCountUI();
                return dialog;
            }

            // The player holds 25, so at 10 each two are affordable and preselected. At 5 each,
            // five are affordable, but the dialog's maximum of 3 caps the preselection.
            var first = Dialog(10, 5);
            Assert.Equal(2, first.selectCount);
            // Once the dialog has preselected, a later update keeps the player's choice of 1.
            first.SetSelectCount(1);
            first.UpdateCountUI();
            Assert.Equal(1, first.selectCount);
            first.DestroyUI();
            var second = Dialog(5, 3);
            Assert.Equal(3, second.selectCount);
            second.DestroyUI();

            // Turning IsSelectMax off stops the preselection, leaving the count at 0.
            ModMain.preferencesCategory.IsSelectMax.Value = false;
            Assert.Equal(0, Dialog(10, 5).selectCount);
        }
    }
}
