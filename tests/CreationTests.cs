/*
 * Xunit tests of the character-creation screens. Each test starts from Harness.Reset, which makes
 * a new world and preferences and points the ini file at a fresh temp path, so no test sees
 * another's saved picks. The first two call RandomProperty on a UICreatePlayerProperty and check
 * which lucks come first in randomLuck and what the LockBornLuck section then holds. The third
 * builds UICreatePlayerFacade objects of one sex, with one look item of three values, and checks
 * which value the saved index selects and that DestroyUI saves it.
 */
using System.Linq;
using MOD_Telvevik;
using MOD_Telvevik.Tool;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class CreationTests
    {
        /// <summary>
        /// The ids of the rolled lucks in their order, so an assertion can check both which lucks
        /// were rolled and where they stand.
        /// </summary>
        static int[] Ids(UICreatePlayerProperty property) => property.randomLuck.Select(x => x.id).ToArray();

        [Fact]
        public void Reroll_SavesThePickedLucks_AndPutsThemFirstAmongTheRolledOnes()
        {
            Harness.Reset();
            var property = new GameObject("CreatePlayerProperty").AddComponent<UICreatePlayerProperty>();
            foreach (var id in new[] { 1104, 3001 })
            {
                property.selectLuck.Add(new WorldUnitLuckBase { luckConf = g.conf.roleCreateFeature.GetItem(id) });
            }
            property.RandomProperty();
            // The picks are saved in the order they were added, joined by '|', under the key
            // 锁定的气运.
            Assert.Equal("1104|3001", ModStringTool.FindIniFile().GetString("LockBornLuck", "锁定的气运"));
            Assert.Equal(new[] { 1104, 3001 }, Ids(property).Take(2));
            // Exactly three different ids come out, the two locked ones among them, so the random
            // part does not repeat a locked luck.
            Assert.Equal(3, Ids(property).Distinct().Count());

            // selectLuck is left as it was, and a second roll still puts the same two first.
            property.RandomProperty();
            Assert.Equal(new[] { 1104, 3001 }, Ids(property).Take(2));
        }

        [Fact]
        public void Reroll_AddsAFateLuckAfterTheLockedOnes_AndDropsAnInvalidLockedId()
        {
            Harness.Reset();
            // Reset turns this preference off, so it is switched on here. With no saved locks, the
            // third id, 5001, carries the fate text.
            ModMain.preferencesCategory.IsAbleSelectFateFeature.Value = true;
            var property = new GameObject("CreatePlayerProperty").AddComponent<UICreatePlayerProperty>();
            property.RandomProperty();
            Assert.Equal(new[] { 2426, 1720, 5001 }, Ids(property));
            Assert.Equal("命中注定的天命之子", property.randomLuck[2].introduceText);

            ModMain.preferencesCategory.IsAbleSelectFateFeature.Value = false;
            // 9999 is not a known luck. The roll shows one tip naming it, saves the string back as
            // just "2426", and puts 2426 first.
            ModStringTool.FindIniFile().SetString("LockBornLuck", "锁定的气运", "9999|2426");
            property.RandomProperty();
            Assert.Equal("无效气运ID:9999", UITipItem.tips.Single());
            Assert.Equal("2426", ModStringTool.FindIniFile().GetString("LockBornLuck", "锁定的气运"));
            Assert.Equal(2426, Ids(property)[0]);

            // Four ids are saved, but only three come out: 3001, 1104 and 1720, in the saved
            // order, while 2426 is dropped.
            ModStringTool.FindIniFile().SetString("LockBornLuck", "锁定的气运", "3001|1104|1720|2426");
            property.RandomProperty();
            Assert.Equal(new[] { 3001, 1104, 1720 }, Ids(property));
        }

        [Fact]
        public void Looks_LoadTheSavedPicksOfTheSex_ShowTheirBeauty_AndAreSavedOnLeaving()
        {
            Harness.Reset();
            // Gives both sex lists one item named 发型 whose values have beauties 10, 30 and 20,
            // then runs Init for the chosen sex.
            UICreatePlayerFacade Facade(UnitSexType sex)
            {
                var facade = new GameObject("CreatePlayerFacade").AddComponent<UICreatePlayerFacade>();
                facade.createPlayer.playerData.unitData.propertyData.sex = sex;
                foreach (var items in new[] { facade.manDressItems, facade.womanDressItems })
                {
                    items.Add(new UICreatePlayerFacade.FacadeItemData { values = new(new[] { 10, 30, 20 }.Select(x => new UICreatePlayerFacade.FacadeValue { name = "发型", beauty = x })) });
                }
                facade.Init();
                return facade;
            }
            string Row(UICreatePlayerFacade facade) => facade.goItemRoot.transform.GetChild(0).Find("text").GetComponent<Text>().text;

            var first = Facade(UnitSexType.Woman);
            // With nothing saved, the index starts at 1, and the row shows that value's beauty,
            // 30.
            Assert.Equal(1, first.womanDressItems[0].index);
            Assert.Equal("发型(30)", Row(first));
            first.womanDressItems[0].index = 2;
            // Index 2 is saved as "3" under the section of the sex, womanDressItems. A tip naming
            // the save path follows.
            first.DestroyUI();
            Assert.Equal("3", ModStringTool.FindIniFile().GetString("womanDressItems", "发型"));
            Assert.Equal("保存数据到" + ModMain.preferencesCategory.SavePath.Value, UITipItem.tips.Last());

            // Saved "3" loads back as index 2, whose beauty is 20. The man list keeps index 1,
            // since only the woman section holds a value.
            Assert.Equal("发型(20)", Row(Facade(UnitSexType.Woman)));
            Assert.Equal(1, Facade(UnitSexType.Man).manDressItems[0].index);
            // "9" is past the three values, so the index falls back to 0.
            ModStringTool.FindIniFile().SetString("womanDressItems", "发型", "9");
            Assert.Equal(0, Facade(UnitSexType.Woman).womanDressItems[0].index);
            // With saving off, the saved pick is ignored and the first value, beauty 10, is shown.
            ModMain.preferencesCategory.IsSaveLastCreatData.Value = false;
            Assert.Equal("发型(10)", Row(Facade(UnitSexType.Woman)));
        }
    }
}
