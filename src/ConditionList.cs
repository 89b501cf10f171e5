/*
 * Builds the option lists for an NPC filter panel and hands them, with fixed filter keys and hint
 * texts, to a ConditionUI that creates the filter controls. loadList must run before
 * CreateAllFilter, because it caches the toggle template that CreateAllFilter passes on, and it
 * fills every list once. GetAllList sorts the lists by element type and passes each one to
 * WhichList, which starts it with a catch-all "全部" entry and then fills it from game config
 * tables, fixed labels or the world's school buildings. The lists are public per-instance state,
 * while the filter keys are shared statics.
 */
using MOD_Telvevik.Tool;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MOD_Telvevik
{
    class ConditionList
    {
        /// <summary>
        /// Cached on the first loadList call and reused by every later CreateAllFilter call.
        /// </summary>
        GameObject toggleTemplate;
        public void loadList()
        {
            if (toggleTemplate == null)
            {
                toggleTemplate = ConditionUI.GetToggleTemplate();
            }
            // raceList stands in as the "already loaded" flag for all twelve lists: after the
            // first load it holds at least the "全部" entry, so the lists are built only once per
            // instance.
            if (raceList.Count == 0)
            {
                GetAllList(sexList, raceList, marryStatusList, talentList, gradeList, beautyList, traitList, typeList, showList, areaList, settingList,schoolList);
            }
        }
        /// <summary>
        /// Accepts the lists as plain objects and pattern-matches their element type, so the
        /// int-valued lists get -1 as their catch-all value and the string-valued list gets "全部". A
        /// list of any other type is silently skipped.
        /// </summary>
        void GetAllList(params object[] lists)
        {
            foreach (var list in lists)
            {
                if (list is List<Tuple<string, int>> intList)
                {
                    this.WhichList(intList, -1);
                }
                if ((list is List<Tuple<string, string>> stringList))
                {
                    this.WhichList(stringList, "全部");
                }
            }
        }
        /// <summary>
        /// Replaced with a new instance on every CreateAllFilter call.
        /// </summary>
        public ConditionUI conditionUI { get; set; }
        /// <summary>
        /// Depends on loadList having set toggleTemplate and filled the lists first. The static key
        /// strings name the filters, and the optional text is each filter's hint.
        /// </summary>
        public void CreateAllFilter(UITextInfo ui, VerticalLayoutGroup vertical)
        {
            conditionUI = new ConditionUI(ui, vertical, toggleTemplate);
            conditionUI.CreateSelectFilter();
            conditionUI.CreateSelectFilter(sex, sexList);
            conditionUI.CreateSelectFilter(race, raceList);
            conditionUI.CreateSelectFilter(type, typeList, "Npc类型<color=red>如果总显示勾选了天骄，人杰则此条件无效</color>");
            conditionUI.CreateSelectFilter(marryStatus, marryStatusList, "NPC关系列表里有无夫妻");
            conditionUI.CreateSelectFilter(talent, talentList, "NPC最高功法资质(可改成按NPC所学技能筛选)");
            conditionUI.CreateSelectFilter(grade, gradeList);
            conditionUI.CreateSelectFilter(school, schoolList, "NPC所在宗门或其分舵");
            conditionUI.CreateSelectFilter(beauty, beautyList);
            conditionUI.CreateSelectFilter(trait1, traitList, "查找包含这些性格之一的NPC");
            conditionUI.CreateSelectFilter(trait2, traitList, "查找不包含任何这些性格的NPC",false);
            // The description array lines up with showList by index: "全部" plus seven labels gives
            // eight entries, so index 7, "被标记的NPC", pairs with "标记".
            conditionUI.CreateSelectFilter(show, showList, "忽略以上所有条件，总是列出满足所选类型的NPC",false, new string[] { "", "", "", "", "", "", "", "被标记的NPC" });
            conditionUI.CreateSelectFilter(area, areaList, "改变筛选区域范围，全不选为筛选玩家鼠标打开的npc列表里的所有npc，全选从整个八荒世界筛选<color=red>（为避免冲突不在加传送按钮或设置远程可交互，如果选择此功能建议搭配昊天眼寻人mod或远程可交互mod）</color>", false);
            // Index 0 is empty to line up with the "全部" entry, and SettingDes1 to SettingDes6 pair
            // with the six setting labels in order.
            conditionUI.CreateSelectFilter(setting, settingList, "捆绑的可选拓展功能", false,
                new string[] { "", SettingDes1, SettingDes2, SettingDes3, SettingDes4, SettingDes5, SettingDes6 });
        }

        /// <summary>
        /// Chooses what to fill by reference identity: List does not override Equals, so only the
        /// exact field instance matches a branch. A list that is not one of these fields gets only
        /// the "全部" entry.
        /// </summary>
        void WhichList<T>(List<Tuple<string, T>> optionList, T allValue)
        {
            // Added before anything else, so the catch-all option is always at index 0.
            optionList.Add(Tuple.Create<string, T>("全部", allValue));
            if (optionList.Equals(sexList))
            {
                foreach (var i in g.conf.roleCreateSex._allConfList)
                {
                    // Config entries with id 0 are left out of the option list.
                    if (i.id != 0)
                    {
                        sexList.Add(Tuple.Create(GameTool.LS(i.sex), i.id));
                    }
                }
            }
            else if (optionList.Equals(raceList))
            {
                foreach (var i in g.conf.roleRace._allConfList)
                {
                    if (i.id != 0)
                    {
                        raceList.Add(Tuple.Create(GameTool.LS(i.race), i.id));
                    }
                }
            }
            else if (optionList.Equals(typeList))
            {
                expand.Addlist(typeList, "天骄", "人杰", "普通");
            }
            else if (optionList.Equals(marryStatusList))
            {
                expand.Addlist(marryStatusList, "单身", "有配", "丧偶");
            }
            else if (optionList.Equals(talentList))
            {
                expand.Addlist(talentList, "刀修", "枪修", "剑修", "拳修", "掌修", "指修",
                                           "火修", "水修", "雷修", "风修", "土修", "木修");
            }
            else if (optionList.Equals(gradeList))
            {
                // Several grade config rows can share one grade number. For rows with grades 1, 1
                // and 2, only two options are added, each named once through GetGradeNameNoSuffix.
                HashSet<int> repetitionCheck = new HashSet<int>();
                foreach (var grade in g.conf.roleGrade._allConfList)
                {
                    int gradeId = grade.grade;
                    if (!repetitionCheck.Contains(gradeId))
                    {
                        gradeList.Add(System.Tuple.Create(g.conf.roleGrade.GetGradeNameNoSuffix(gradeId), gradeId));
                        repetitionCheck.Add(gradeId);
                    }
                }
            }
            else if (optionList.Equals(schoolList))
            {
                // A fixed "none" key gives NPCs without a school their own option, right after
                // "全部".
                schoolList.Add(System.Tuple.Create("none", "散修"));
                HashSet<string> repetitionCheck = new HashSet<string>();
                // If there is no world at the first load, schoolList keeps only these two entries,
                // because later loadList calls do not rebuild it.
                if (g.world != null) {
                    foreach (var i in g.world.build.GetBuilds<MapBuildSchool>())
                    {
                        // Each school building is mapped to its top school, so branches merge into
                        // one option. The HashSet on buildData.id keeps each top school from being
                        // listed more than once.
                        MapBuildSchool school = i.GetTopSchool();
                        if (!repetitionCheck.Contains(school.buildData.id))
                        {
                            schoolList.Add(System.Tuple.Create(school.buildData.id,school.name));
                            repetitionCheck.Add(school.buildData.id);
                        }
                    }
                }
            }
            else if (optionList.Equals(beautyList))
            {
                foreach (var i in g.conf.roleBeauty._allConfList)
                {
                    if (i.id != 0)
                    {
                        beautyList.Add(Tuple.Create(GameTool.LS(i.text), i.id));
                    }
                }
            }
            else if (optionList.Equals(traitList))
            {
                foreach (var i in g.conf.roleCreateCharacter._allConfList)
                {
                    if (i.id != 0)
                    {
                        traitList.Add(Tuple.Create(GameTool.LS(i.sc5asd_sd34), i.id));
                    }
                }
            }
            else if (optionList.Equals(areaList))
            {
                foreach (var i in g.conf.worldAreaBase._allConfList)
                {
                    if (i.id != 0)
                    {
                        areaList.Add(Tuple.Create(GameTool.LS(i.name), i.id));
                    }
                }
            }
            else if (optionList.Equals(showList))
            {
                expand.Addlist(showList, "天骄", "人杰", "后宫", "师徒", "结义", "血脉", "标记");
            }
            else if (optionList.Equals(settingList))
            {
                expand.Addlist(settingList, "修改排序", "预览性格", "下次使用", "流派优化", "识破谎颜", "不再提醒");
            }
        }

        /// <summary>
        /// Each option is a pair of label and value, with -1 as the value of the "全部" entry.
        /// </summary>
        public List<Tuple<string, int>> sexList = new List<Tuple<string, int>>();
        public List<Tuple<string, int>> raceList = new List<Tuple<string, int>>();
        public List<Tuple<string, int>> typeList = new List<Tuple<string, int>>();
        public List<Tuple<string, int>> marryStatusList = new List<Tuple<string, int>>();
        public List<Tuple<string, int>> talentList = new List<Tuple<string, int>>();
        public List<Tuple<string, int>> gradeList = new List<Tuple<string, int>>();
        /// <summary>
        /// The only string-valued list: keys are school build ids, plus "none" and "全部".
        /// </summary>
        public List<Tuple<string, string>> schoolList = new List<Tuple<string, string>>();
        public List<Tuple<string, int>> beautyList = new List<Tuple<string, int>>();
        public List<Tuple<string, int>> traitList = new List<Tuple<string, int>>();
        public List<Tuple<string, int>> showList = new List<Tuple<string, int>>();
        public List<Tuple<string, int>> areaList = new List<Tuple<string, int>>();
        public List<Tuple<string, int>> settingList = new List<Tuple<string, int>>();
        public static string name = "";
        /// <summary>
        /// These static strings are the filter keys passed to CreateSelectFilter, so they are
        /// shared by every instance.
        /// </summary>
        public static string sex = "性别";
        public static string race = "种族";
        public static string type = "类型";
        public static string marryStatus = "状态";
        public static string talent = "流派";
        public static string grade = "境界";
        public static string school = "宗门";
        public static string beauty = "魅力";
        public static string trait1 = "有性格";
        public static string trait2 = "无性格";
        public static string show = "总显示";
        public static string area = "区域";
        public static string setting = "设置";
        /// <summary>
        /// SettingDes1 to SettingDes6 are the per-option hints for the settings filter, taken in
        /// the order of settingList.
        /// </summary>
        private static string SettingDes1 = "依次按是否天骄，性别，境界，真实魅力排序";
        private static string SettingDes2 = "NPC信息预览界面显示性格，其中无私义气性格和孤僻性格分别用绿色和黄色显示更易分辨，" +
            "此外红名npc为无夫忠贞高魅力女性，黄名npc为真实魅力高虚假魅力不高的npc,绿名npc为为真实魅力高虚假魅力高的npc";
        private static string SettingDes3 = "下次打开方案是否是本次关闭的方案(需要点确定保存)";
        private static string SettingDes4 = "流派不再按最高资质筛选，而是根据NPC所学的功法秘籍(包括心法)类型筛选(实验功能不完善且有一点卡，跑路了别问了)";
        private static string SettingDes5 = "魅力值筛选排除气运和道具等加成因素";
        private static string SettingDes6 = "讨厌的弹出提示滚蛋(需要点确认保存，下次生效)";
        private static string NoOpenSettingDes = "未开放";
    }
}
