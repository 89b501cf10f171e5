/*
 * Checks that loading the mod creates its preferences and condition holders, and that updating the
 * list item records it in GameUI and makes its find button open the filter window.
 */
using MOD_Telvevik;
using MOD_Telvevik.Tool;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void LoadingTheMod_MakesItsHolders_AndTheListUpdateBindsTheFindButton()
        {
            Harness.Reset();
            Assert.NotNull(ModMain.preferencesCategory);
            Assert.NotNull(ModMain.uISeachNpcCondition);

            var listItem = Harness.ListItem();
            Assert.Same(listItem, GameUI.uINPCUnitInfoListItem);
            Assert.Null(g.ui.GetUI<UITextInfo>(UIType.TextInfo));
            listItem.btnFind.onClick.Invoke();
            Assert.NotNull(g.ui.GetUI<UITextInfo>(UIType.TextInfo));
        }
    }
}
