/*
 * Builds the NPC search filter panel: a search row with preset buttons, plus one row of toggles
 * for each condition group, with each group's selections kept as a list of strings read from an
 * ini section. CreateSelectFilter<T> loads a group's saved values for the current Section, creates
 * its toggles, sets their states and only then wires the listeners. When a name is first
 * registered, the static Dictionary holds the very list those listeners edit. Clicking a preset
 * changes Section and calls ReloadGroup for every group. ChangeProgrammeName renames presets
 * through the button texts that CreateSelectFilter() collects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelonLoader;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using static MOD_Telvevik.UISeachNpcCondition;
using static MOD_Telvevik.Tool.ModStringTool;
using static MOD_Telvevik.Tool.UI.NewComponent;
using static MOD_Telvevik.Tool.UI.CreateUI;
using MOD_Telvevik.Tool;
using static UIMartialRealize;
using static UITipItem;

namespace MOD_Telvevik
{
    class ConditionUI
    {
        public UITextInfo uitextInfo { get; set; }

        public VerticalLayoutGroup verticalLayoutGroup { get; set; }

        GameObject toggleTemplate { get; set; }
        GameObject button { get; set; }

        /// <summary>
        /// Maps each group name to its current selection strings. "-1" or the all-option's value
        /// means everything is selected, "0" means nothing is, and other entries are the Item2
        /// strings of the options that are on.
        /// </summary>
        public static Dictionary<string, List<string>> Dictionary { get; set; }
        /// <summary>
        /// Ini section of the active preset. Preset i (counting from 0) uses _Section for i = 0 and
        /// _Section followed by i otherwise.
        /// </summary>
        public static string Section { get; set; }

        /// <summary>
        /// Each group's toggles, in the same order as its option list, so a toggle is found by the
        /// option's position.
        /// </summary>
        private Dictionary<string, List<Toggle>> ToggleDicS = new Dictionary<string, List<Toggle>>();

        public static string _Section = "SeachNpcCondition";
        public static string ProgramName = "方案名";

    
        public ConditionUI(UITextInfo ui, VerticalLayoutGroup vertical, GameObject toggle)
        {
            uitextInfo = ui;
            verticalLayoutGroup = vertical;
            toggleTemplate = toggle;
            Dictionary = new Dictionary<string, List<string>>();
            // Reads key "方案" from section "lastProgramme". When that key is missing, the first
            // preset section is used.
            Section = FindIniFile().GetString("lastProgramme", "方案", _Section);
        }

        /// <summary>
        /// Text components of the preset buttons, keyed by sibling index. CreateSelectFilter()
        /// refills this dictionary, and ChangeProgrammeName needs it to be filled first.
        /// </summary>
        private static Dictionary<int, Text> allProgrammeButtonText = new Dictionary<int, Text>();

        /// <summary>
        /// Reapplies a group's saved selection from the current Section to the toggles that already
        /// exist, then replaces their listeners. The list taken from Dictionary is cleared and
        /// refilled in place rather than swapped for a new one.
        /// </summary>
        public void ReloadGroup<T>(string name, List<Tuple<string, T>> optionList, int index, bool moreSelect = true)
        {
            List<string> strings = Dictionary[name];
            strings.Clear();
            // Multi-select groups default to "-1" (all) and single-select groups default to "0"
            // (none). A saved value such as "1|3" is split on '|' into ["1","3"].
            List<string> loadString = FindIniFile().GetString(Section, name, moreSelect ? "-1" : "0").Split('|').ToList();

            // Integer entries that point past the last toggle are dropped. With 5 toggles, "1|3|7"
            // becomes ["1","3"], and "-1" survives because -1 > 4 is false.
            if (IsIntStringList(loadString))
            {
                loadString.RemoveAll(
                    x => int.Parse(x) > ToggleDicS[name].Count - 1);
            }

            strings.AddRange(loadString);
            // Toggle states are set while the toggles have no listeners, because ForeachOptionList
            // strips them first. Setting isOn therefore cannot run the old handlers and edit the
            // list that was just loaded.
            this.ForeachOptionList<T>(name, strings, optionList);
            Dictionary<Tuple<string, T>, Toggle> Toggles = new Dictionary<Tuple<string, T>, Toggle>();
            foreach (var option in optionList)
            {
                Toggles.Add(option, ToggleDicS[name][optionList.IndexOf(option)] );
            }
            this.AddListener<T>(Toggles, strings, name, moreSelect);
        }

        public static void ChangeProgrammeName()
        {
            foreach (var item in ConditionList.name.Split('|'))
            {
                if (item.Contains("@"))
                {
                    string[] splitList = item.Split('=');
                    if (splitList.Length > 1)
                    {
                        // The first character is removed before parsing, so "@2" gives 2.
                        if (int.TryParse(splitList[0].Remove(0, 1), out int value))
                        {
                            string section = _Section;
                            // Preset numbers 2 to 5 map to section _Section plus (number - 1), so
                            // 2 maps to _Section1. Any other number, such as 0, 1 or 6, is forced
                            // to 1 and renames the first preset.
                            if (value > 1 && value <= 5)
                            {
                                section = $"{_Section}{value - 1}";
                            }
                            else
                            {
                                value = 1;
                            }
                            FindIniFile().SetString(section, ProgramName, splitList[1]);
                            allProgrammeButtonText[value - 1].text = splitList[1];
                        }
                        else
                        {
                            // When the text after the removed character is not an integer, the
                            // first preset is renamed.
                            FindIniFile().SetString(_Section, ProgramName, splitList[1]);
                            allProgrammeButtonText[0].text = splitList[1];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets each toggle's isOn from the saved strings and removes its listeners first. A saved
        /// "-1" or "全部" turns every toggle on. Otherwise the all-option is off and the others
        /// follow membership. For example, with saved ["2","4"], only the options whose Item2
        /// prints as 2 or 4 are on.
        /// </summary>
        private void ForeachOptionList<T>(string name, List<string> strings, List<Tuple<string, T>> optionList)
        {
            var isAllSaved = strings.Contains("-1") || strings.Contains("全部");
            foreach (var option in optionList)
            {
                Toggle toggle = ToggleDicS[name][optionList.IndexOf(option)];
                toggle.onValueChanged.RemoveAllListeners();    
                var isAllOption = option.Item1 == "全部";
                var s = option.Item2.ToString();
                var isSaved = strings.Contains(s);
                if (isAllSaved || isAllOption)
                {
                    toggle.isOn = isAllSaved;
                }
                else
                {
                    toggle.isOn = isSaved;
                }
            }
        }

        /// <summary>
        /// Creates one condition row: a label carrying the tip, and a grid with one toggle per
        /// option. des, when given, supplies each option's hover text at the same index. The saved
        /// selection comes from the current Section and is trimmed the same way as in ReloadGroup,
        /// but against optionList.Count.
        /// </summary>
        public void CreateSelectFilter<T>(string name, List<Tuple<string,T>> optionList,string tip = "", bool moreSelect = true, string[] des = null)
        {
            string defaultValue = moreSelect ? "-1" : "0";
            List<string> strings = FindIniFile().GetString(Section, name, defaultValue).Split('|').ToList();

            if (IsIntStringList(strings))
            {
                strings.RemoveAll(
                    x => int.Parse(x) > optionList.Count - 1);
            }

            // A name is only registered once. The list stored here is the same object the
            // listeners below edit, so Dictionary shows live selections.
            if (!Dictionary.ContainsKey(name))
            {
                Dictionary.Add(name, strings);
                ToggleDicS.Add(name, new List<Toggle>());
            }

            Dictionary<Tuple<string, T>, Toggle> Toggles = new Dictionary<Tuple<string, T>, Toggle>();
            // Names of exactly two characters get 48 spacing between label and toggles, and all
            // other names get 30.
            var obj = name.Length == 2 ? GroupObject(name, tip, 48) : GroupObject(name, tip, 30);
            var goToggles = MakeTogglesObject(obj);
            var hasDes = des != null;
            foreach (var option in optionList)
            {
                GameObject gameObject = hasDes ? CreateToggle<T>(goToggles.transform, option, des[optionList.IndexOf(option)]) : CreateToggle<T>(goToggles.transform, option);
                Toggle toggle = gameObject.GetComponent<Toggle>();
                ToggleDicS[name].Add(toggle);
                Toggles.Add(option, toggle);
            }
            // States are set before listeners are added, so building the row does not trigger the
            // handlers.
            this.ForeachOptionList<T>(name, strings, optionList);
            this.AddListener<T>(Toggles, strings, name, moreSelect);
        }

        /// <summary>
        /// Builds the search row: a label with a long usage tip, a text input, a hidden panel of
        /// preset buttons, and a button that shows or hides that panel.
        /// </summary>
        public void CreateSelectFilter()
        {
            GameObject filerGroup = UnityEngine.Object.Instantiate<GameObject>(uitextInfo.ptextInfo.gameObject, verticalLayoutGroup.transform);
            UnityEngine.Object.Destroy(filerGroup.GetComponent<TextMeshProUGUI>());
            filerGroup.name = "goName";
            filerGroup.SetActive(true);

            var label = UnityEngine.Object.Instantiate<GameObject>(uitextInfo.ptextInfo.gameObject, filerGroup.transform, false);
            label.name = "label";
            label.SetActive(true);
            label.GetComponent<TextMeshProUGUI>().text = "搜索";

            AddUIEventListener(label, "搜索NPC名字里包括输入的文本的NPC,或npc的id为输入文本的npc,按气运搜需要在每个条件前加入字符串'|'可以是气运的id或名字例如'|1104|剑痴'，表示拥有运id为1104或剑痴气运的npc，<color=red>如果输入的字符串包括'|&&&'则表示搜索三红先天气运的npc，如果输入的字符串包括'|###'则表示搜索存在一丝元魂气运的np。输入的字符串包含'|???'则会筛选出有烦恼的npc</color>,<color=yellow>如果输入的字符串包括'|$_大境界ID_类型ID_最小值'可以筛选出玩家可以看见的NPC道具里面是否有修炼或修炼材料，其中大境界id为0时默认玩家当前境界，类型0表示修炼材料和参悟材料，1表示修炼材料，2表示参悟材料。例如输入|$_1_1_20，表示查找有练气参悟材料且单一种道具数量大于20的npc，从后外向前每少一个'_'则该位置会被按默认的数值替代。一个简短指令|$$$表示玩家可见npc背包道具里有玩家当前境界修炼和参悟材料的npc</color>除搜名字外其他指令都支持按下面的条件进一步筛选");

            NewInputField(filerGroup, new Vector3(-83.5f, 10, 0), "输入NPC或气运名字(或ID)");

            // A PotmonList UI is created only so its preset button group can be cloned. It is
            // hidden and closed below, once the copy exists under filerGroup.
            GameObject potmon = global::g.ui.CreateUI<UIPotmonList>(UIType.PotmonList).gameObject;

            GameObject group = UnityEngine.Object.Instantiate<GameObject>(potmon.transform.Find("Group:Potmon/G:goMask/Root").gameObject, filerGroup.transform, false);
            Transform programGroup = group.transform.FindChild("Scroll View/View/G:goStateRoot");

            allProgrammeButtonText.Clear();
            for (int i = 0; i < programGroup.childCount; i++)
            {
                // The sibling index gives the preset number, the default name "方案{index+1}" and
                // the section name. For example, index 2 gives "方案3" and _Section2.
                int index = programGroup.GetChild(i).GetSiblingIndex();
                string defaultProgramName = $"方案{index + 1}";
                string SectionS = index == 0 ? _Section : $"{_Section}{index}";
                allProgrammeButtonText.Add(index, programGroup.GetChild(i).GetChild(0).GetChild(1).GetComponent<Text>());
                programGroup.GetChild(i).GetChild(0).GetChild(1).GetComponent<Text>().text = FindIniFile().GetString(SectionS, ProgramName, defaultProgramName);
                var ini = FindIniFile();
                // A default name is written to the ini only when none is stored, so renamed
                // presets keep their names.
                if (!ini.HasKey(SectionS, ProgramName))
                {
                    ini.SetString(SectionS, ProgramName, defaultProgramName);
                }

                var buttonClickedEvent = programGroup.GetChild(i).GetChild(0).GetComponent<Button>().onClick;
                buttonClickedEvent.RemoveAllListeners();
                // Clicking a preset switches Section and reloads every group from it. trait2,
                // type, show, area and setting are single-select.
                buttonClickedEvent.AddListener(new Action(delegate
                {
                    var cCondition = ModMain.uISeachNpcCondition.conditionList;
                    Section = index == 0 ? _Section : SectionS;
                    ReloadGroup(ConditionList.sex, cCondition.sexList,index);
                    ReloadGroup(ConditionList.race, cCondition.raceList, index);
                    ReloadGroup(ConditionList.marryStatus, cCondition.marryStatusList, index);
                    ReloadGroup(ConditionList.talent, cCondition.talentList, index);
                    ReloadGroup(ConditionList.grade, cCondition.gradeList, index);
                    ReloadGroup(ConditionList.school, cCondition.schoolList, index);
                    ReloadGroup(ConditionList.beauty, cCondition.beautyList, index);
                    ReloadGroup(ConditionList.trait1, cCondition.traitList, index);
                    ReloadGroup(ConditionList.trait2, cCondition.traitList, index, false);
                    ReloadGroup(ConditionList.type, cCondition.typeList, index, false);
                    ReloadGroup(ConditionList.show, cCondition.showList, index, false);
                    ReloadGroup(ConditionList.area, cCondition.areaList, index, false);
                    ReloadGroup(ConditionList.setting, cCondition.settingList, index, false);
                    // button is assigned after this loop, but clicks can only happen later, so the
                    // check normally passes. The label then shows the chosen preset's stored name.
                    if (button != null)
                    {
                        button.GetComponentInChildren<Text>().text = ini.GetString(SectionS, ProgramName, defaultProgramName);
                    }
                }));
            }

            potmon.SetActive(false);
            group.SetActive(false);
            global::g.ui.CloseUI(UIType.PotmonList);

            group.transform.localPosition = new Vector3(-330, -10, 0);
            // Shows or hides the preset panel. Its label is the current Section's preset name, or
            // "筛选方案" when none is stored.
            button = NewButton((() =>
            {
                group.SetActive(!group.active);
            }), new Vector3(-330, 10, 0), filerGroup.transform,FindIniFile().GetString(Section, ProgramName, "筛选方案"));
            button.GetComponent<RectTransform>().sizeDelta = new Vector2(135, 45);
            AddUIEventListener(button, "在搜索栏输入字符串包含'|@序数=自定义方案名'可以改方案名，例如输入'|@2=宗门|@3=结缘',可以将第二个、第三个方案分别名改为宗门、结缘");
        }

        /// <summary>
        /// Wires one group's toggles to keep strings in step with them. The first entry in Toggles
        /// is taken to be the all-option. cascade is shared by every handler in this group: it is
        /// true when the user clicks the all-option, and false while an individual toggle is
        /// syncing the all-option.
        /// </summary>
        private void AddListener<T>(Dictionary<Tuple<string, T>, Toggle> Toggles, List<string> strings, string name, bool moreSelect)
        {
            bool cascade = true;

            foreach (var item in Toggles)
            {
                string s = item.Key.Item2.ToString();
                if (item.Key.Item1 == "全部")
                {
                    // When the all-option is clicked with cascade on, every other toggle is set to
                    // x, and each of their handlers runs. Checking it leaves strings as [all
                    // value]. Unchecking it leaves ["0"], because the last toggle turned off adds
                    // "0".
                    item.Value.onValueChanged.AddListener(new Action<bool>(x =>
                    {
                        strings.Clear();
                        foreach (var t in Toggles.Skip(1))
                        {
                            if (cascade)
                            {
                                t.Value.isOn = x;
                            }
                            else
                            {
                                // Reached when an individual toggle has just turned the all-option
                                // off. This rebuilds strings from the toggles still on. For
                                // example, with A=1, B=2, C=3 all on, unchecking B gives
                                // ["1","3"].
                                if (t.Value.isOn && !x)
                                {
                                    strings.Add(t.Key.Item2.ToString());
                                }
                            }
                        }
                        if (x)
                        {
                            strings.Add(s);
                            // The warning popups appear only once every toggle is on and the
                            // noTips setting is not set.
                            if (Toggles.All(t => t.Value.isOn) && !IsContainsValue(SettingType.noTips))
                            {
                                if (name == ConditionList.trait2)
                                {
                                    UICheckPopup UICheckPopup = global::g.ui.OpenUI<UICheckPopup>(UIType.CheckPopup);
                                    var title = "提示";
                                    var comValue = "全选无性格可能无法选到npc是否继续";
                                    var buttonType = 2;
                                    Il2CppSystem.Action okAction = new System.Action(() =>
                                    {
                                    });
                                    System.Action cancelAction = () => 
                                    {
                                        // Cancelling turns the all-toggle off again, which
                                        // undoes the select-all.
                                        Toggles.First().Value.isOn = false;
                                    };
                                    UICheckPopup.InitData(title, comValue, buttonType, okAction,cancelAction);
                                }
                                if (name == ConditionList.area)
                                {
                                    UICheckPopup UICheckPopup = global::g.ui.OpenUI<UICheckPopup>(UIType.CheckPopup);
                                    var title = "提示";
                                    var comValue = "全选区域范围，搜索npc需要等待片刻";
                                    var buttonType = 1;
                                    Il2CppSystem.Action okAction = new System.Action(() =>
                                    {
                                    });
                                    UICheckPopup.InitData(title, comValue, buttonType, okAction, null);
                                }
                            }
                        }
                    }));
                }
                else
                {
                    item.Value.onValueChanged.AddListener(new Action<bool>(x =>
                    {
                        // anyOff looks only at the non-all toggles, and it reads this toggle's new
                        // state, which is already applied.
                        var anyOff = !Toggles.Skip(1).All(t => t.Value.isOn);
                        // Turning one off while the all-toggle is on unchecks it. Turning the last
                        // one on checks it. cascade is off meanwhile.
                        var uncheckAll = !x && anyOff;
                        var checkAll = x && !anyOff;
                        if (uncheckAll || checkAll)
                        {
                            cascade = false;
                            // Unity raises onValueChanged only when the value actually changes, so
                            // this reaches the all-option handler only when its state flips.
                            Toggles.First().Value.isOn = x;
                            cascade = true;
                        }

                        if (x)
                        {
                            // "0" marks an empty selection, so it is removed as soon as any option
                            // turns on.
                            strings.Remove("0");
                        }
                        else
                        {
                            strings.Remove(s);
                        }

                        // When every toggle is off, the group records "0". The tip is shown only
                        // for multi-select groups. moreSelect makes no other difference here.
                        if (Toggles.All(t => !t.Value.isOn ))
                        {
                            if (moreSelect && !IsContainsValue(SettingType.noTips))
                            {
                                UITipItem.AddTip($"全部不选<color=red>{name}</color>可能无法选到npc", 2.5f);
                            }
                            strings.Add("0");
                        }
                        // An individual value is added only while the all-option is off. When this
                        // toggle completed the set, strings already holds the all value.
                        if (!Toggles.First().Value.isOn && x)
                        {
                            strings.Add(s);
                        }
                    }
                    ));
                }
            }
        }

        /// <summary>
        /// Clones the toggle template under parent. When Item2 is an int, the label shows Item1.
        /// Otherwise it shows Item2's text. des becomes the hover tip.
        /// </summary>
        private GameObject CreateToggle<T>(Transform parent, Tuple<string, T> tuple, string des = "")
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(toggleTemplate, parent);
            gameObject.name = "G:toggle";
            gameObject.SetActive(true);
            gameObject.GetComponentInChildren<Text>().text = tuple.Item2.GetType() == typeof(int) ?  $"{tuple.Item1}" : $"{tuple.Item2.ToString()}";

            AddUIEventListener(gameObject, des);
            var t = gameObject.GetComponent<Toggle>();
            t.onValueChanged.RemoveAllListeners();
            return gameObject;
        }

        /// <summary>
        /// Takes a hidden MartialRealize UI, clones its tglHoldPrefix toggle at the scene root, and
        /// then closes the UI. The copy has no listeners, starts off, loses its UIEventListener and
        /// LayoutElement, and has its text child renamed to "G:text" to fit the toggles it is used
        /// for.
        /// </summary>
        public static GameObject GetToggleTemplate()
        {
            var templateUI = global::g.ui.CreateUI<UIMartialRealize>(UIType.MartialRealize);
            templateUI.gameObject.SetActive(false);
            global::g.ui.AddTempUI(templateUI);
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(templateUI.tglHoldPrefix.gameObject);
            gameObject.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            gameObject.GetComponent<Toggle>().isOn = false;
            UnityEngine.Object.Destroy(gameObject.GetComponent<UIEventListener>());
            UnityEngine.Object.Destroy(gameObject.GetComponent<LayoutElement>());
            gameObject.transform.Find("G:textHoldPrefix").gameObject.name = "G:text";
            global::g.ui.CloseUI(templateUI);
            return gameObject;
        }

        /// <summary>
        /// Each row is a copy of the text template with its text component removed. It relies on
        /// the template already having a ContentSizeFitter, which is fetched rather than added. A
        /// horizontal layout puts the label first, then the toggle grid.
        /// </summary>
        private GameObject GroupObject(string name, string tip = "", float spacing = 30)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(uitextInfo.ptextInfo.gameObject, verticalLayoutGroup.transform);
            UnityEngine.Object.Destroy(gameObject.GetComponent<TextMeshProUGUI>());
            gameObject.name = name;
            gameObject.SetActive(true);
            ContentSizeFitter contentSizeFitter = gameObject.GetComponent<ContentSizeFitter>();
            contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            var hlayout = gameObject.AddComponent<HorizontalLayoutGroup>();
            hlayout.spacing = spacing;
            hlayout.childForceExpandWidth = false;

            MakeLabelObject(gameObject, tip);
            return gameObject;
        }

        private void MakeLabelObject(GameObject gameObject,string tip = "")
        {
            GameObject label = UnityEngine.Object.Instantiate<GameObject>(uitextInfo.ptextInfo.gameObject, gameObject.transform);
            label.name = "label";
            label.SetActive(true);
            UnityEngine.Object.Destroy(label.GetComponent<ContentSizeFitter>());
            // The label shows the row object's name, which is the group name passed to
            // GroupObject.
            label.GetComponent<TextMeshProUGUI>().text = gameObject.name;

            AddUIEventListener(label, tip);
        }

        private GameObject MakeTogglesObject(GameObject gameObject)
        {
            GameObject toggles = UnityEngine.Object.Instantiate<GameObject>(uitextInfo.ptextInfo.gameObject, gameObject.transform);
            UnityEngine.Object.Destroy(toggles.GetComponent<TextMeshProUGUI>());
            toggles.name = "goToggles";
            toggles.SetActive(true);
            GridLayoutGroup gridLayoutGroup = toggles.AddComponent<GridLayoutGroup>();
            // Toggles sit in 85x25 cells, 8 per row. For example, 12 options take two rows: 8 and
            // then 4.
            gridLayoutGroup.cellSize = new Vector2(85, 25);
            gridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            gridLayoutGroup.constraintCount = 8;
            return toggles;
        }
    }
}
