/*
 * Tests the filter window that the list item's find button opens and closes. Covered are the
 * layout and ini-loaded state of its rows, how toggles stay in step with ConditionUI.Dictionary,
 * the tips and popups raised by selecting all or nothing, and how each filter row narrows what
 * Search returns. The dictionary values the tests show use "-1" for every option ticked, "0" for
 * none, and otherwise the ticked values.
 */
using System.Linq;
using MOD_Telvevik;
using MOD_Telvevik.Tool;
using Xunit;

namespace Tests
{
    public class SearchWindowTests
    {
        /// <summary>
        /// The order matters: the window's children after goName must appear in exactly this order.
        /// </summary>
        static readonly string[] RowNames = { "性别", "种族", "类型", "状态", "流派", "境界", "宗门", "魅力", "有性格", "无性格", "总显示", "区域", "设置" };

        [Fact]
        public void FindButton_OpensTheRowsLoadedFromTheIni_AndASecondPressClosesTheWindow()
        {
            Harness.Reset();
            // Value 2 for 性别 loads as only the third toggle ticked, so in that row the toggle
            // index equals the stored value.
            ModStringTool.FindIniFile().SetString("SeachNpcCondition", "性别", "2");
            var listItem = Harness.ListItem();
            listItem.btnFind.onClick.Invoke();
            var window = g.ui.GetUI<UITextInfo>(UIType.TextInfo);

            var filters = window.transform.Find("SearchFilters");
            Assert.Equal(new[] { "goName" }.Concat(RowNames), Enumerable.Range(0, filters.childCount).Select(i => filters.GetChild(i).gameObject.name));
            Assert.All(RowNames, x => Assert.Equal("全部", window.Row(x)[0].Label()));
            Assert.Equal(new[] { "全部", "散修", "青云宗", "天音寺" }, window.Row("宗门").Select(x => x.Label()));
            Assert.Equal(new[] { false, false, true }, window.Row("性别").Select(x => x.isOn));
            var presets = filters.Find("goName/Root/Scroll View/View/G:goStateRoot");
            Assert.Equal(5, presets.childCount);
            // Only the name label has a hover listener that raises a sky tip. Row labels such as
            // 性别 get none.
            filters.Find("goName/label").GetComponent<UIEventListener>().OnPointerEnter();
            Assert.StartsWith("搜索NPC名字", g.ui.GetUI<UISkyTip>(UIType.SkyTip).text);
            Assert.Null(filters.Find("性别/label").GetComponent<UIEventListener>());

            // The same button toggles the window, so a second press closes it instead of opening
            // another.
            listItem.btnFind.onClick.Invoke();
            Assert.Null(g.ui.GetUI<UITextInfo>(UIType.TextInfo));
        }

        [Fact]
        public void Confirm_WithTwoRowsPicked_SavesThemAndListsTheUnitsThatPass()
        {
            Harness.Reset();
            Harness.Unit("11", "甲", UnitSexType.Man);
            Harness.Unit("12", "乙", UnitSexType.Woman);
            // Grade 3 keeps this woman out once 练气 is picked, leaving only 乙.
            Harness.Unit("13", "丙", UnitSexType.Woman, gradeID: 3);
            var window = Harness.OpenWindow();
            window.Pick("性别", "女");
            window.Pick("境界", "练气");

            Assert.Equal(new[] { "乙" }, window.Search());
            var ini = ModStringTool.FindIniFile();
            Assert.Equal("2", ini.GetString("SeachNpcCondition", "性别"));
            // Saving also records the active section under lastProgramme, which the window reads
            // back when it next opens.
            Assert.Equal("SeachNpcCondition", ini.GetString("lastProgramme", "方案"));

            // Unticking every 性别 option matches no one, so Search returns empty and raises a tip.
            window.Pick("性别");
            Assert.Empty(window.Search());
            Assert.Equal("未找到NPC，请重选", UITipItem.tips.Last());
        }

        [Fact]
        public void ToggleRow_KeepsTheAllToggleAndTheSinglesInStep()
        {
            Harness.Reset();
            var window = Harness.OpenWindow();
            var row = window.Row("种族");
            Assert.Equal(new[] { "-1" }, ConditionUI.Dictionary["种族"]);

            // Unticking one single clears the all toggle and leaves the remaining value, "1", in
            // the dictionary. Ticking it back restores the all toggle and "-1".
            row[2].isOn = false;
            Assert.False(row[0].isOn);
            Assert.Equal(new[] { "1" }, ConditionUI.Dictionary["种族"]);

            row[2].isOn = true;
            Assert.True(row[0].isOn);
            Assert.Equal(new[] { "-1" }, ConditionUI.Dictionary["种族"]);

            // Unticking the all toggle clears every single, stores "0" and shows one tip naming
            // the row.
            row[0].isOn = false;
            Assert.All(row, x => Assert.False(x.isOn));
            Assert.Equal(new[] { "0" }, ConditionUI.Dictionary["种族"]);
            Assert.Equal("全部不选<color=red>种族</color>可能无法选到npc", UITipItem.tips.Single());
        }

        [Fact]
        public void SelectAll_OfLackedTraitsAsksAndCancelUndoesIt_OfAreasOnlyWarns()
        {
            Harness.Reset();
            var window = Harness.OpenWindow();
            // Selecting all of 无性格 asks for confirmation with a cancel button. Cancelling unticks
            // the whole row, storing "0".
            window.Row("无性格")[0].isOn = true;
            var popup = g.ui.GetUI<UICheckPopup>(UIType.CheckPopup);
            Assert.True(popup.btnCancel.gameObject.active);
            popup.btnCancel.onClick.Invoke();
            Assert.All(window.Row("无性格"), x => Assert.False(x.isOn));
            Assert.Equal(new[] { "0" }, ConditionUI.Dictionary["无性格"]);

            // Selecting all areas only warns: the popup hides cancel, and OK keeps every toggle on
            // with "-1".
            window.Row("区域")[0].isOn = true;
            popup = g.ui.GetUI<UICheckPopup>(UIType.CheckPopup);
            Assert.False(popup.btnCancel.gameObject.active);
            popup.btnOK.onClick.Invoke();
            Assert.All(window.Row("区域"), x => Assert.True(x.isOn));
            Assert.Equal(new[] { "-1" }, ConditionUI.Dictionary["区域"]);
        }

        [Fact]
        public void MarriageFilter_TellsSingleMarriedAndWidowed()
        {
            Harness.Reset();
            Harness.Unit("11", "单");
            var husband = Harness.Unit("12", "夫");
            var wife = Harness.Unit("13", "妻", UnitSexType.Woman);
            husband.data.unitData.relationData.married.Add("13");
            wife.data.unitData.relationData.married.Add("12");
            // Spouse "99" has no unit, yet the test expects this woman to count as widowed rather
            // than married.
            Harness.Unit("14", "寡", UnitSexType.Woman).data.unitData.relationData.married.Add("99");
            var window = Harness.OpenWindow();

            window.Pick("状态", "单身");
            Assert.Equal(new[] { "单" }, window.Search());
            window.Pick("状态", "有配");
            Assert.Equal(new[] { "夫", "妻" }, window.Search());
            window.Pick("状态", "丧偶");
            Assert.Equal(new[] { "寡" }, window.Search());
        }

        [Fact]
        public void TypeFilter_TellsHeroesFromTheRest_AndShowListsMarkedUnitsWhateverElseIsPicked()
        {
            Harness.Reset();
            g.data.world.heroUnitID.Add(Harness.Unit("11", "天骄").data.unitData.unitID);
            g.data.world.preHeroUnitID.Add(Harness.Unit("12", "人杰").data.unitData.unitID);
            Harness.Unit("13", "凡人");
            var window = Harness.OpenWindow();

            window.Pick("类型", "天骄", "人杰");
            Assert.Equal(new[] { "人杰", "天骄" }, window.Search());
            window.Pick("类型", "普通");
            Assert.Equal(new[] { "凡人" }, window.Search());

            // Marking unit 11 and picking 标记 in 总显示 brings 天骄 back even though the type row still
            // asks for 普通 only.
            g.data.world.marksUnitID.Add("11");
            window.Pick("总显示", "标记");
            Assert.Equal(new[] { "凡人", "天骄" }, window.Search());
        }

        [Fact]
        public void SectAndAreaFilters_FoldBranchesIntoTheirSect_AndSearchTheListTheWorldOrPickedAreas()
        {
            Harness.Reset();
            // A unit in the qingyun branch counts as 青云宗 when that sect is picked.
            Harness.Unit("11", "青").data.school = Harness.qingyunBranch;
            Harness.Unit("12", "天").data.school = Harness.tianyin;
            Harness.Unit("13", "散");
            var window = Harness.OpenWindow();
            // This unit is created after the window opens and sits in area 2. The first search
            // leaves it out, while picking 西漠 or all areas includes it.
            Harness.Unit("14", "远").data.areaID = 2;

            window.Pick("宗门", "散修", "青云宗");
            Assert.Equal(new[] { "散", "青" }, window.Search());
            window.Pick("区域", "西漠");
            Assert.Equal(new[] { "远" }, window.Search());
            window.Row("区域")[0].isOn = true;
            Assert.Equal(new[] { "散", "远", "青" }, window.Search());
        }
    }
}
