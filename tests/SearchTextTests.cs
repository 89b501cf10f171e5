/*
 * Tests how text typed into the search window's name box filters units and manages the named
 * presets. Each test resets the harness, builds units and world data, opens the window and then
 * checks one of three things: the names Search returns, the values written to the ini file, or
 * which preset section ConditionUI holds. The helpers reach the preset buttons and the picker
 * label through fixed transform paths under SearchFilters/goName, so renaming any object on those
 * paths breaks every test here.
 */
using System.Linq;
using DataUnit;
using MOD_Telvevik;
using MOD_Telvevik.Tool;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SearchTextTests
    {
        static Transform Presets(UITextInfo window) => window.transform.Find("SearchFilters/goName/Root/Scroll View/View/G:goStateRoot");
        /// <summary>
        /// Takes the first child of the index-th preset entry. Index 1 is the second preset, which
        /// the preset test expects to map to section SeachNpcCondition1 and the label 方案2.
        /// </summary>
        static Button Preset(UITextInfo window, int index) => Presets(window).GetChild(index).GetChild(0).GetComponent<Button>();
        static string PickerText(UITextInfo window) => window.transform.Find("SearchFilters/goName/Button").GetComponentInChildren<Text>().text;

        /// <summary>
        /// Every unit built here gets a born luck, 2426 unless the caller passes another id.
        /// </summary>
        static WorldUnitBase Unit(string unitID, string name, int bornLuckID = 2426)
        {
            var unit = Harness.Unit(unitID, name);
            unit.data.unitData.propertyData.bornLuck.Add(new LuckData { id = bornLuckID });
            return unit;
        }

        static void Props(WorldUnitBase unit, int propsID, int count)
        {
            unit.data.unitData.propData.allProps.Add(new PropsData { propsID = propsID, propsCount = count });
        }

        /// <summary>
        /// Plain text matches a name or a unit ID, so "13" finds unit 13. Text starting with | is
        /// read as a token. The expected names are space-separated and get sorted before the
        /// comparison, so Search must return its matches in that sorted order.
        /// </summary>
        [Theory]
        [InlineData("客", "剑客")]
        [InlineData("13", "愁人")]
        [InlineData("|剑痴", "剑客")]
        [InlineData("|2426", "剑客")]
        [InlineData("|&&&", "剑客")]
        [InlineData("|###", "元魂")]
        [InlineData("|？？？", "愁人")]
        [InlineData("|!!!", "宗主")]
        [InlineData("|$_1_1_20", "富商")]
        [InlineData("|$$$", "富商 小贩 药童")]
        public void SearchText_FindsByNameIdAndTokens(string text, string expected)
        {
            Harness.Reset();
            // 剑客 gets born luck 3001 instead of the default, plus a luck whose conf is feature
            // 2426. The "|2426" case expects only this unit.
            Unit("11", "剑客", 3001).allLuck.Add(new WorldUnitLuckBase { luckConf = g.conf.roleCreateFeature.GetItem(2426) });
            Unit("12", "元魂").allLuck.Add(new WorldUnitLuckBase { luckConf = g.conf.roleCreateFeature.GetItem(3002) });
            Unit("13", "愁人");
            // Listing unit 13 in troubleData is what the "|？？？" case relies on to find 愁人.
            g.data.world.troubleData.units.Add(new DataWorld.TroubleUnitData { unitID = "13" });
            // The school and post on this unit are what the "|!!!" case expects to pick out alone.
            var master = Unit("14", "宗主");
            (master.data.school, master.data.schoolPostType) = (Harness.qingyun, SchoolPostType.beShi);
            // Counts 25 and 10 of prop 6001 split these two units for "|$_1_1_20", which finds
            // only 富商. "|$$$" lists all three prop holders.
            Props(Unit("15", "富商"), 6001, 25);
            Props(Unit("16", "小贩"), 6001, 10);
            Props(Unit("17", "药童"), 7011, 1);

            Assert.Equal(expected.Split(' ').OrderBy(x => x), Harness.OpenWindow().Search(text));
        }

        [Fact]
        public void PresetButton_SwitchesThePreset_AndReloadsEveryGroupFromIt()
        {
            // Seeds section SeachNpcCondition1 before the window opens, so the preset click has
            // stored values to reload.
            Harness.Reset();
            var ini = ModStringTool.FindIniFile();
            ini.SetString("SeachNpcCondition1", "性别", "2");
            ini.SetString("SeachNpcCondition1", "流派", "3");
            ini.SetString("SeachNpcCondition1", "总显示", "1");
            var window = Harness.OpenWindow();

            Preset(window, 1).onClick.Invoke();
            Assert.Equal("SeachNpcCondition1", ConditionUI.Section);
            Assert.Equal("方案2", PickerText(window));
            Assert.Equal(new[] { "2" }, ConditionUI.Dictionary["性别"]);
            Assert.Equal(new[] { "3" }, ConditionUI.Dictionary["流派"]);
            Assert.Equal(new[] { "1" }, ConditionUI.Dictionary["总显示"]);
            // The stored 总显示 value "1" loads as exactly one ticked toggle, the one labelled 天骄.
            Assert.Equal(new[] { "天骄" }, window.Row("总显示").Where(x => x.isOn).Select(x => x.Label()));

            // Ticking a fifth toggle while value 3 stays on saves both values joined by |. The
            // default section must stay untouched.
            window.Row("流派")[4].isOn = true;
            window.Search();
            Assert.Equal("3|4", ModStringTool.FindIniFile().GetString("SeachNpcCondition1", "流派"));
            Assert.Null(ModStringTool.FindIniFile().GetString("SeachNpcCondition", "流派"));
        }

        [Fact]
        public void SearchText_RenamesAPreset_InTheIniAndOnItsButton()
        {
            Harness.Reset();
            var window = Harness.OpenWindow();
            // The number after @ names preset 2, which writes 方案名 in SeachNpcCondition1. Preset
            // numbers are one above the section suffix.
            window.Type("|@2=宗门");
            Assert.Equal("宗门", ModStringTool.FindIniFile().GetString("SeachNpcCondition1", "方案名"));
            Assert.Equal("宗门", Presets(window).GetChild(1).GetComponentInChildren<Text>().text);
        }

        [Fact]
        public void NextUse_OpensTheNextWindowOnTheLastPreset_AndWithoutItOnTheFirst()
        {
            Harness.Reset();
            var window = Harness.OpenWindow();
            Preset(window, 2).onClick.Invoke();
            // Choosing 下次使用 while the third preset is active, then saving, makes the next window
            // open on that preset.
            window.Pick("设置", "下次使用");
            window.Search();
            g.ui.CloseUI(UIType.TextInfo);

            window = Harness.OpenWindow();
            Assert.Equal("SeachNpcCondition2", ConditionUI.Section);
            Assert.Equal("方案3", PickerText(window));
            // Pick with no labels clears the 设置 row. After saving, the next window falls back to
            // the default section.
            window.Pick("设置");
            window.Search();
            g.ui.CloseUI(UIType.TextInfo);

            window = Harness.OpenWindow();
            Assert.Equal("SeachNpcCondition", ConditionUI.Section);
        }
    }
}
