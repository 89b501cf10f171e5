// Starts the mod in the stand-in game as the loader does, then plays the game's part: a world with
// the player and a few NPCs, the NPC list and its find button, the search text from the command
// line, and 确定. Prints the NPCs that the search lists, or the tip shown.
using System;
using System.Reflection;
using MelonLoader;
using UnityEngine;
using UnityEngine.UI;

MelonHandler.LoadMod(Assembly.Load("MOD_Telvevik"));

g.world = new WorldMgr();
var school = new MapBuildSchool { name = "青云宗" };
school.buildData.id = "school1";
g.world.build.allBuild.Add(school);
g.world.playerUnit = g.world.unit.CreateUnit("1", "玩家", UnitSexType.Man, 2, 300);
g.world.unit.CreateUnit("1001", "李青莲", UnitSexType.Man, 3, 200).allLuck.Add(new WorldUnitLuckBase { luckConf = g.conf.roleCreateFeature.GetItem(2426) });
g.world.unit.CreateUnit("1002", "苏清雪", UnitSexType.Woman, 4, 650).data.school = school;
g.world.unit.CreateUnit("1003", "王小二", UnitSexType.Man, 1, 100);
g.world.unit.CreateUnit("1004", "林婉儿", UnitSexType.Woman, 2, 450);

var listItem = new GameObject("NPCUnitInfoListItem").AddComponent<UINPCUnitInfoListItem>();
listItem.units.AddRange(g.world.unit.GetUnits(false));
listItem.UpdateUI();
listItem.btnFind.onClick.Invoke();

var window = g.ui.GetUI<UITextInfo>(UIType.TextInfo);
var input = window.GetComponentInChildren<InputField>();
input.text = args.Length > 0 ? args[0] : "";
input.onEndEdit.Invoke(input.text);
window.goButtonRoot.Find("确定").GetComponent<Button>().onClick.Invoke();

var search = g.ui.GetUI<UINPCSearch>(UIType.NPCSearch);
for (int i = 0; search != null && i < search.transform.childCount; i++)
{
    Console.WriteLine(search.transform.GetChild(i).GetComponent<Text>().text);
}
