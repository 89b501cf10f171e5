/*
 * Builds the NPC filter dialog, saves its choices, and searches world units in the background
 * against them. CreateSearchUI opens or toggles off the dialog and hands layout to ConditionList,
 * while the confirm button runs SeachNpcClick. SeachNpcClick writes every list in
 * ConditionUI.Dictionary to the ini file, then has g.timer.Thread gather candidates with
 * SeachAreaUnits and queue one IsSelected check per unit. The result dialog or a not-found tip is
 * built back on the main thread. All filter values are read from the static ConditionUI.Dictionary
 * and ConditionList.name, so they stay shared between dialog openings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelonLoader;
using MOD_Telvevik.Tool;
using MOD_Telvevik.Tool.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MOD_Telvevik
{
    /// <summary>
    /// Turns the stored filter lists into a yes/no decision per unit, using the overloads of
    /// IsSatisfy, with one overload for each kind of filter value.
    /// </summary>
    class UISeachNpcCondition
    {
        //条件搜索界面
        public static string name = "SearchFilters";
        //方案最下面一栏的索引值们
        private static int[] basisBlade = new int[] { 12111, 12112, 12113, 22111, 22112, 22113, 22114, 22115, 22116, 510011, 32111, 32112, 86001, 87001, 88001 };
        /// <summary>
        /// Together with basisBlade above, each array lists the skill type IDs that TalentCondition
        /// maps to one code: blade 1, spear 2, sword 3, fist 4, palm 5, finger 6, fire 7, froze 8,
        /// thunder 9, wind 10, earth 11, wood 12, in declaration order.
        /// </summary>
        private static int[] basisSpear = new int[] { 13111, 13112, 13113, 23111, 23112, 23113, 23114, 23115, 23116, 510021, 33111, 33112, 86002, 87002, 88002 };
        private static int[] basisSword = new int[] { 14111, 14112, 14113, 24111, 24112, 24113, 24114, 24115, 24116, 510031, 34111, 34112, 86003, 87003, 88003 };
        private static int[] basisFist = new int[] { 15111, 15112, 15113, 25111, 25112, 25113, 25114, 25115, 25116, 510041, 35111, 35112, 86004, 87004, 88004 };
        private static int[] basisPalm = new int[] { 16111, 16112, 16113, 26111, 26112, 26113, 26114, 26115, 26116, 510051, 36111, 36112, 86005, 87005, 88005 };
        private static int[] basisFinger = new int[] { 17111, 17112, 17113, 27111, 27112, 27113, 27114, 27115, 27116, 510061, 37111, 37112, 86006, 87006, 88006 };
        private static int[] basisFire = new int[] { 41111, 41112, 41113, 51111, 51112, 51113, 51114, 51115, 51116, 510111, 61111, 61112, 86007, 87007, 88007 };
        private static int[] basisFroze = new int[] { 42111, 42112, 42113, 52111, 52112, 52113, 52114, 52115, 52116, 510121, 62111, 62112, 86008, 87008, 88008 };
        private static int[] basisThunder = new int[] { 43111, 43112, 43113, 53111, 53112, 53113, 53114, 53115, 53116, 510131, 63111, 63112, 86009, 87009, 88009 };
        private static int[] basisWind = new int[] { 44111, 44112, 44113, 54111, 54112, 54113, 54114, 54115, 54116, 510141, 64111, 64112, 86010, 87010, 88010 };
        private static int[] basisEarth = new int[] { 45111, 45112, 45113, 55111, 55112, 55113, 55114, 55115, 55116, 510151, 65111, 65112, 86011, 87011, 88011 };
        private static int[] basisWood = new int[] { 46111, 46112, 46113, 56111, 56112, 56113, 56114, 56115, 56116, 510161, 66111, 66112, 86012, 87012, 88012 };

        /// <summary>
        /// Used only to build the filter widgets; the values the filters produce are read through
        /// the static ConditionUI.Dictionary and ConditionList.name, not through this instance.
        /// </summary>
        public ConditionList conditionList { get; set; }

        public UISeachNpcCondition()
        {
            conditionList = new ConditionList();
        }

        public void CreateSearchUI()
        {
            // Clears the shared name and token filter on every opening, so a name typed earlier
            // never silently narrows a new search.
            ConditionList.name = "";
            // Acts as a toggle: if a text info dialog is already open, this call closes it and
            // builds nothing.
            if (g.ui.GetUI<UITextInfo>(UIType.TextInfo) != null)
            {
                g.ui.CloseUI(UIType.TextInfo, false);
                return;
            }
            UITextInfo uITextInfo = g.ui.CreateUI<UITextInfo>(UIType.TextInfo);
            // The stock text line is hidden but kept, because CreateSearchFiltersUI clones it as
            // the container for the filters.
            uITextInfo.ptextInfo.gameObject.SetActive(false);
            uITextInfo.gameObject.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            Il2CppSystem.Collections.Generic.List<DataStruct<string, string, Il2CppSystem.Action>> buttons = new Il2CppSystem.Collections.Generic.List<DataStruct<string, string, Il2CppSystem.Action>>();
            // The single button runs SeachNpcClick, which reads whatever the filter widgets have
            // stored by then.
            buttons.Add(new DataStruct<string, string, Il2CppSystem.Action>("确定", "", new Action(SeachNpcClick)));
            uITextInfo.InitData("刷选NPC", "", buttons);
            CreateSearchFiltersUI(uITextInfo);
        }

        public void SeachNpcClick()
        {
            IniFile iniFile = ModStringTool.FindIniFile();
            // Picks the section name to remember: ConditionUI.Section when the setting list holds
            // "-1" or the recordLast value, otherwise ConditionUI._Section.
            string section = ConditionUI.Dictionary[ConditionList.setting].Contains("-1") || ConditionUI.Dictionary[ConditionList.setting].Contains(((int)SettingType.recordLast).ToString()) ? ConditionUI.Section : ConditionUI._Section;
            // Stores the chosen section name as the value of key "方案" in section "lastProgramme",
            // following the section, key, value order used below.
            iniFile.SetString("lastProgramme", "方案", section);
            // Every filter list is written to ConditionUI.Section whichever section was picked
            // above, one key per dictionary entry.
            foreach (var item in ConditionUI.Dictionary)
            {
                //如果是数字代表的筛选属性, 那么进行排序处理. 
                if (ModStringTool.IsIntStringList(item.Value))
                    item.Value.Sort((x, y) => int.Parse(x).CompareTo(int.Parse(y)));
                // Sorting first makes numeric lists read in number order, for example "10","2"
                // becomes "2|10" rather than the string order "10|2".
                iniFile.SetString(ConditionUI.Section, item.Key, string.Join("|", item.Value));
            }
            g.ui.OpenUI(UIType.Loading);
            g.ui.GetUI<UILoading>(UIType.Loading).InitData("搜索中请耐心等待");
            // The search body runs through g.timer.Thread; any UI work it needs goes back through
            // GameTool.RunInMainThread further down.
            g.timer.Thread(new Action(() =>
            {
                Il2CppSystem.Collections.Generic.List<WorldUnitBase> worldUnitBase = SeachAreaUnits();
                Il2CppSystem.Collections.Generic.List<WorldUnitBase> list = new Il2CppSystem.Collections.Generic.List<WorldUnitBase>();
                // One queued call per unit keeps the checks in a fixed order; each call tests its
                // unit and then calls cq.Next() to move the queue on.
                CallQueue cq = new CallQueue();
                foreach (var item in worldUnitBase)
                {
                    Action call = () =>
                    {
                        if (IsSelected(item))
                            list.Add(item);
                        cq.Next();
                    };
                    cq.Add(call);
                }
                // Queued after every unit check, so the list is complete when it runs; it does not
                // call Next because nothing follows it.
                Action end = () =>
                {
                    GameTool.RunInMainThread(new Action(() =>
                    {
                        g.ui.CloseUI(UIType.Loading, false);
                        // An empty result only shows a tip for 2.5 seconds and opens no result
                        // window.
                        if (list.Count == 0)
                        {
                            UITipItem.AddTip("未找到NPC，请重选", 2.5f);
                        }
                        else
                        {
                            UINPCSearch uINPCSearch = g.ui.CreateUI<UINPCSearch>(UIType.NPCSearch);
                            // Hands the matched units to the NPC search window, then refreshes its
                            // list and the mod's own UI.
                            uINPCSearch.units = list;
                            uINPCSearch.OnUpdateList();
                            GameUI.UpdateUI();
                        }
                    }));
                };
                cq.Add(end);
                cq.Run();
            }), null);
        }

        /// <summary>
        /// Collects candidates from the area filter: "0" takes the units of
        /// GameUI.uINPCUnitInfoListItem, "-1" takes every world unit, and any other entries are
        /// area IDs whose units are appended in turn.
        /// </summary>
        private Il2CppSystem.Collections.Generic.List<WorldUnitBase> SeachAreaUnits()
        {
            List<string> mapAreaCodes = ConditionUI.Dictionary[ConditionList.area];
            Il2CppSystem.Collections.Generic.List<WorldUnitBase> units = new Il2CppSystem.Collections.Generic.List<WorldUnitBase>();
            // "0" is tested before "-1", so a list holding both uses the unit info list.
            if (mapAreaCodes.Contains("0"))
                units = GameUI.uINPCUnitInfoListItem.GetUnits();
            else if (mapAreaCodes.Contains("-1"))
                units = g.world.unit.GetUnits(true);
            else
            {
                foreach (string province in mapAreaCodes)
                {
                    // Each code goes through int.Parse, so a non-numeric entry throws here. Units
                    // found in two listed areas would be appended twice.
                    units.AddRange(g.world.unit.GetUnitsInArea(int.Parse(province), true).TryCast<Il2CppSystem.Collections.Generic.IEnumerable<WorldUnitBase>>());
                }
            }
            //将自己移除库
            if (units.Contains(GameDate.GetUnit()))
                units.Remove(GameDate.GetUnit());
            // The player is removed here and again refused in IsSelected, so it never reaches the
            // results.
            return units;
        }

        private void CreateSearchFiltersUI(UITextInfo uitextInfo)
        {
            // Clones the hidden text line so the filter container inherits its RectTransform
            // settings, then strips the clone's TextMeshProUGUI so only the layout remains.
            GameObject gameObject = UnityEngine.Object.Instantiate(uitextInfo.ptextInfo.gameObject, uitextInfo.ptextInfo.transform.parent);
            gameObject.name = UISeachNpcCondition.name;
            UnityEngine.Object.Destroy(gameObject.GetComponent<TextMeshProUGUI>());
            gameObject.transform.SetParent(uitextInfo.transform, false);
            gameObject.SetActive(true);
            // Moves the panel 100 units left of the dialog centre after reparenting it to the
            // dialog root.
            gameObject.transform.localPosition = new Vector3(-100, 0);

            // Points the dialog's size tracker at the new panel so the window grows with the
            // filters, but never below 1000 by 350.
            UITargetSizeDelta targetSizeDelta = uitextInfo.GetComponentInChildren<UITargetSizeDelta>();
            targetSizeDelta.rect = gameObject.GetComponent<RectTransform>();
            targetSizeDelta.isTargetX = true;
            targetSizeDelta.minSize = new Vector2Int(1000, 350);

            // Children keep their own sizes because the layout neither controls, expands nor
            // scales them; it only stacks them 10 units apart.
            VerticalLayoutGroup verticalLayoutGroup = gameObject.AddComponent<VerticalLayoutGroup>();
            verticalLayoutGroup.spacing = 10;
            verticalLayoutGroup.childControlHeight = false;
            verticalLayoutGroup.childControlWidth = false;
            verticalLayoutGroup.childForceExpandHeight = false;
            verticalLayoutGroup.childForceExpandWidth = false;
            verticalLayoutGroup.childScaleHeight = false;
            verticalLayoutGroup.childScaleWidth = false;
            conditionList.CreateAllFilter(uitextInfo, verticalLayoutGroup);
        }

        /// <summary>
        /// Every filter is evaluated up front, before the player check and the name shortcut, even
        /// when those decide the result.
        /// </summary>
        private bool IsSelected(WorldUnitBase worldUnitBase)
        {
            DataUnit.PropertyData propertyData = GameDate.PropertyData(worldUnitBase);
            // The show filter reads relations in show mode, while the type filter below reads the
            // hero flags in type mode.
            bool show = IsSatisfy(ConditionList.show, worldUnitBase, true);
            bool grade = IsSatisfy(ConditionList.grade, g.conf.roleGrade.GetItem(propertyData.gradeID).grade);
            bool type = IsSatisfy(ConditionList.type, worldUnitBase, false);

            bool race = IsSatisfy(ConditionList.race, (int)propertyData.race);
            bool sex = IsSatisfy(ConditionList.sex, (int)propertyData.sex);
            bool marry = IsSatisfy(ConditionList.marryStatus, MarryStatusCondition(worldUnitBase));
            bool talent = IsSatisfy(ConditionList.talent, TalentCondition(worldUnitBase).ToArray());
            bool trait1 = IsSatisfy(ConditionList.trait1, propertyData.inTrait, propertyData.outTrait1, propertyData.outTrait2);
            // Inverted, so trait2 excludes units: it holds only when none of the three traits is
            // listed in the trait2 entry and that entry lacks "-1".
            bool trait2 = !IsSatisfy(ConditionList.trait2, propertyData.inTrait, propertyData.outTrait1, propertyData.outTrait2);
            // With the AuthenticCharm setting the stored base beauty is used, otherwise the
            // current dynamic value; either is mapped to its roleBeauty config id before the
            // check.
            int beautyID = ModStringTool.IsContainsValue(SettingType.AuthenticCharm) ? propertyData.beauty : GameDate.WorldUnitDynData(worldUnitBase).beauty.value;
            bool beauty = IsSatisfy(ConditionList.beauty, g.conf.roleBeauty.GetItemInBeauty(beautyID).id);
            bool school = IsSatisfy(ConditionList.school, worldUnitBase.data.school);
            bool tokens = IsSatisfy(worldUnitBase);

            // A name without "|" is a plain search: it matches a name substring or an exact unitID
            // and ignores every other filter. Otherwise the tokens must hold, and then either the
            // show filter or all remaining filters together.
            if (GameDate.GetUnit() == worldUnitBase)
                return false;
            //Name条件特殊格式挑出
            if (!string.IsNullOrEmpty(ConditionList.name) && !ConditionList.name.Contains("|"))
                return (propertyData.GetName().Contains(ConditionList.name) || ConditionList.name == GameDate.UnitInfoData(worldUnitBase).unitID);
            else
            {
                if (tokens && show)
                    return true;
                else if (tokens && grade && school && race && sex && marry && trait1 && trait2 && beauty && type && talent)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 满足条件返回真
        /// </summary>
        /// <returns></returns>
        private bool IsSatisfy(WorldUnitBase worldUnitBase)
        {
            // An empty name lets every unit pass the token check; IsSelected only calls this for
            // an empty name or one holding "|".
            if (string.IsNullOrEmpty(ConditionList.name)) return true;
            // "|!!!", or the full-width "|！！！", accepts units whose school post name equals that
            // of the beShi or longtou post.
            if ((ConditionList.name.Contains("|!!!") || ConditionList.name.Contains("|！！！")) && (g.conf.schoolPost.GetPostName(worldUnitBase) == g.conf.schoolPost.GetPostName(SchoolPostType.beShi) || g.conf.schoolPost.GetPostName(worldUnitBase) == g.conf.schoolPost.GetPostName(SchoolPostType.longtou)))
                return true;

            // Each token holding "$" reads as "$_grade", "$_grade_mode" or "$_grade_mode_count", as
            // the search tip states. The first two characters are dropped unchecked, so "$_" must
            // lead the token. For example, "$_5_2_3" searches grade 5 without the realize item and
            // needs a count above 3. Tokens with more than three underscores match nothing here.
            if (ConditionList.name.Contains("|$"))
            {
                foreach (var item in ConditionList.name.Split('|'))
                {
                    if (item.Contains("$"))
                    {
                        string[] data = item.Remove(0, 2).Split('_');
                        // A grade that is missing, not a number or outside 1..10 falls back to the
                        // player's own grade.
                        if (!int.TryParse(data[0], out int FindGrade) || FindGrade <= 0 || FindGrade > 10)
                            FindGrade = g.conf.roleGrade.GetItem(GameDate.PropertyData().gradeID).grade;

                        // Four candidate items for that grade: the realize cost item, then the
                        // PhyAtk training cost items for levels 1, 5 and 9.
                        List<int> CheckCode = new List<int>();
                        int usingDao = g.conf.battleSkillRealizeCost.GetItem(FindGrade).item;
                        CheckCode.Add(usingDao);
                        CheckCode.Add(g.conf.battleSkillTrain.GetItem(FindGrade, MartialType.PhyAtk, 1).costItem);
                        CheckCode.Add(g.conf.battleSkillTrain.GetItem(FindGrade, MartialType.PhyAtk, 5).costItem);
                        CheckCode.Add(g.conf.battleSkillTrain.GetItem(FindGrade, MartialType.PhyAtk, 9).costItem);

                        // The NPC's item list is read from the player's side; the true argument is
                        // passed through to GetPropsList unchanged.
                        WorldUnitData.PropsListData NPCPropsList = worldUnitBase.data.GetPropsList(GameDate.GetUnit(), true);


                        if (data.Length == 1 && CheckCode.Exists(x => NPCPropsList.HasProps(x)))
                            return true;
                        else if (data.Length == 2)
                        {
                            // Mode 1 keeps only the realize item and mode 2 keeps only the three
                            // training items; any other mode keeps all four.
                            if (data[1] == "1") { CheckCode.Clear(); CheckCode.Add(usingDao); }
                            if (data[1] == "2") { CheckCode.Remove(usingDao); }
                            if (CheckCode.Exists(x => NPCPropsList.HasProps(x))) return true;
                        }
                        else if (data.Length == 3)
                        {
                            if (data[1] == "1") { CheckCode.Clear(); CheckCode.Add(usingDao); }
                            if (data[1] == "2") { CheckCode.Remove(usingDao); }
                            // A count that is not a number becomes 0, so any held quantity above
                            // zero qualifies.
                            if (!int.TryParse(data[2], out int minCount)) minCount = 0;
                            foreach (var props in NPCPropsList.props)
                            {
                                if (CheckCode.Contains(props.propsID) && props.propsCount > minCount)
                                    return true;
                            }
                        }
                    }
                }
            }

            // "|???", or the full-width "|？？？", accepts units listed in
            // g.data.world.troubleData.units, compared by unitID.
            if (ConditionList.name.Contains("|???") || ConditionList.name.Contains("|？？？"))
            {
                foreach (var item in g.data.world.troubleData.units)
                {
                    if (item.unitID == GameDate.UnitInfoData(worldUnitBase).unitID) return true;
                }
            }
            // "|###" accepts units holding a luck whose localized name is exactly "一丝元魂".
            if (ConditionList.name.Contains("|###"))
            {
                foreach (var item in worldUnitBase.allLuck)
                {
                    if (GameTool.LS(item.luckConf.name) == "一丝元魂") return true;
                }
            }
            // "|&&&" decides outright, skipping later tokens: every born luck must have
            // roleCreateFeature level 6, and a unit with no born luck passes because All is true
            // on an empty sequence.
            if (ConditionList.name.Contains("|&&&"))
                return GameDate.PropertyData(worldUnitBase).bornLuck.All(x => g.conf.roleCreateFeature.GetItem(x.id).level == 6);

            // The fallback compares every "|"-separated piece with each luck's id and localized
            // name, so "x|101" accepts a unit holding luck id 101. Blank localized names are
            // skipped, so empty pieces cannot match them.
            string[] nameList = ConditionList.name.Split('|');
            foreach (WorldUnitLuckBase luck in worldUnitBase.allLuck)
            {//执行条件判断. 
                bool matchID = nameList.Contains(luck.luckConf.id.ToString());
                bool matchName = !string.IsNullOrWhiteSpace(GameTool.LS(luck.luckConf.name)) && nameList.Contains(GameTool.LS(luck.luckConf.name));
                if (matchID || matchName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Passes on "-1" or when no values are given, otherwise when any value's decimal string is
        /// listed; grade list {"3","5"} accepts grade 5, and talent codes [1,3] pass if either is
        /// listed.
        /// </summary>
        private bool IsSatisfy(string key, params int[] ints)
        {
            if (ConditionUI.Dictionary[key].Contains("-1") || ints.Length == 0) return true;
            foreach (int item in ints)
            {
                if (ConditionUI.Dictionary[key].Contains(item.ToString()))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matches the name of the unit's top-level school, so branch schools count under their top
        /// school; a unit with no school matches only the "散修" entry.
        /// </summary>
        private bool IsSatisfy(string key, MapBuildSchool school)
        {
            if (ConditionUI.Dictionary[key].Contains("全部") || ConditionUI.Dictionary[key].Contains("-1"))
                return true;
            if (school == null && ConditionUI.Dictionary[key].Contains("散修"))
                return true;
            if (school != null && ConditionUI.Dictionary[key].Contains(school.GetTopSchool().name))
                return true;
            return false;
        }

        private bool IsSatisfy(string key, WorldUnitBase worldUnitBase, bool isShow)
        {
            // Relation flags are taken from the player's relation data toward this unit, plus its
            // hero state and whether its unitID is in the world's marked list.
            UnitRelationType unitRelationType = GameDate.UnitInfoData().relationData.GetRelation(worldUnitBase);
            bool isHero = BigFightExtensions.IsHero(worldUnitBase);
            bool isPreHero = BigFightExtensions.IsPreHero(worldUnitBase);
            bool isHarem = WhichRelationType(unitRelationType, UnitRelationType.HeroGroup, UnitRelationType.FriendHeroGroup);
            bool isMentor = WhichRelationType(unitRelationType, UnitRelationType.Family, UnitRelationType.FriendFamilyGroup);
            bool isSworn = WhichRelationType(unitRelationType, UnitRelationType.Friend, UnitRelationType.ButtStart, UnitRelationType.ButtStart);
            bool isKin = WhichRelationType(unitRelationType, UnitRelationType.ZeroOne, UnitRelationType.ToZero, UnitRelationType.FromZero, UnitRelationType.Hate);
            bool isMarked = g.data.world.marksUnitID.Contains(GameDate.UnitInfoData(worldUnitBase).unitID);
            List<bool> satisfyCord = new List<bool>();
            if (isShow)
            {
                foreach (var item in ConditionUI.Dictionary[key])
                {
                    // Entries are read in stored order and parsed with int.Parse, so a non-numeric
                    // entry throws. "-1" passes on any flag, "0" fails, and an unknown code fails
                    // at once, ignoring flags gathered so far.
                    switch (int.Parse(item))
                    {
                        case -1: return (isHero || isPreHero || isHarem || isMentor || isSworn || isKin || isMarked);//全部. 
                        case 0: return false;//都不显示. 
                        case 1: satisfyCord.Add(isHero); break;//已知武力值
                        case 2: satisfyCord.Add(isPreHero); break;//推测武力值
                        case 3: satisfyCord.Add(isHarem); break;
                        case 4: satisfyCord.Add(isMentor); break;
                        case 5: satisfyCord.Add(isSworn); break;
                        case 6: satisfyCord.Add(isKin); break;
                        case 7: satisfyCord.Add(isMarked); break;
                        default: return false;
                    }
                }
            }
            else
            {
                if (ConditionUI.Dictionary[key].Contains("全部") || ConditionUI.Dictionary[key].Contains("-1"))
                    return true;
                if (ConditionUI.Dictionary[key].Contains("1")) satisfyCord.Add(isHero);
                if (ConditionUI.Dictionary[key].Contains("2")) satisfyCord.Add(isPreHero);
                // Code 3 stands for units that are neither hero nor pre-hero, so codes 1 to 3
                // together cover every unit.
                if (ConditionUI.Dictionary[key].Contains("3")) satisfyCord.Add(!isHero && !isPreHero);
            }
            // Any chosen flag that is true passes; with nothing chosen the list is empty and the
            // unit fails.
            return satisfyCord.Contains(true);
        }

        private bool WhichRelationType(UnitRelationType unit, params UnitRelationType[] unitRelationTypes)
        {
            foreach (var item in unitRelationTypes)
            {
                if (unit == item)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Codes match the marry filter entries: 1 when IsHaveMarried(unit, true) holds, 2 when
        /// IsHaveMarried(unit, false) fails, and 3 otherwise.
        /// </summary>
        private int MarryStatusCondition(WorldUnitBase worldUnitBase)
        {
            if (GameDate.IsHaveMarried(worldUnitBase, true))
                return 1;
            else if (!GameDate.IsHaveMarried(worldUnitBase, false))
                return 2;
            else
                return 3;
        }

        private List<int> TalentCondition(WorldUnitBase worldUnitBase)
        {
            WorldUnitDynData unitDynData = GameDate.WorldUnitDynData(worldUnitBase);
            // The higher of the top magic basis and the top weapon basis, taking the weapon one on
            // a tie.
            DynInt dynInt = unitDynData.GetTopBasMg().value > unitDynData.GetTopBasWp().value ? unitDynData.GetTopBasMg() : unitDynData.GetTopBasWp();
            List<int> topBasisList = new List<int>();
            // Without the optimize setting, each basis equal to that top value adds its code, so
            // ties yield several; blade 80 and sword 80 as the top give [1,3].
            if (!ModStringTool.IsContainsValue(SettingType.optimize))
            {
                if (dynInt.value == unitDynData.basisBlade.value) topBasisList.Add(1);
                if (dynInt.value == unitDynData.basisSpear.value) topBasisList.Add(2);
                if (dynInt.value == unitDynData.basisSword.value) topBasisList.Add(3);
                if (dynInt.value == unitDynData.basisFist.value) topBasisList.Add(4);
                if (dynInt.value == unitDynData.basisPalm.value) topBasisList.Add(5);
                if (dynInt.value == unitDynData.basisFinger.value) topBasisList.Add(6);
                if (dynInt.value == unitDynData.basisFire.value) topBasisList.Add(7);
                if (dynInt.value == unitDynData.basisFroze.value) topBasisList.Add(8);
                if (dynInt.value == unitDynData.basisThunder.value) topBasisList.Add(9);
                if (dynInt.value == unitDynData.basisWind.value) topBasisList.Add(10);
                if (dynInt.value == unitDynData.basisEarth.value) topBasisList.Add(11);
                if (dynInt.value == unitDynData.basisWood.value) topBasisList.Add(12);
                // Code 0 stands for no match, so a unit is never left with an empty list, which
                // IsSatisfy would treat as a pass.
                if (topBasisList.Count == 0) topBasisList.Add(0);
                return topBasisList;
            }
            HashSet<int> useSkillsList = new HashSet<int>();
            foreach (var item in worldUnitBase.data.unitData.allActionMartial)
            {
                // With optimize, the codes come from the type ID in values[4] of each action
                // martial, looked up in the basis arrays.
                int typeID = item.Value.data.values[4];
                if (basisBlade.Contains(typeID))
                    useSkillsList.Add(1);
                if (basisSpear.Contains(typeID))
                    useSkillsList.Add(2);
                if (basisSword.Contains(typeID))
                    useSkillsList.Add(3);
                if (basisFist.Contains(typeID))
                    useSkillsList.Add(4);
                if (basisPalm.Contains(typeID))
                    useSkillsList.Add(5);
                if (basisFinger.Contains(typeID))
                    useSkillsList.Add(6);
                if (basisFire.Contains(typeID))
                    useSkillsList.Add(7);
                if (basisFroze.Contains(typeID))
                    useSkillsList.Add(8);
                if (basisThunder.Contains(typeID))
                    useSkillsList.Add(9);
                if (basisWind.Contains(typeID))
                    useSkillsList.Add(10);
                if (basisEarth.Contains(typeID))
                    useSkillsList.Add(11);
                if (basisWood.Contains(typeID))
                    useSkillsList.Add(12);
            }
            // The HashSet keeps each code once even when several skills share a type; code 0 again
            // marks that no skill matched.
            if (useSkillsList.Count == 0)
                useSkillsList.Add(0);
            topBasisList.AddRange(useSkillsList);
            return topBasisList;
        }
    }
}
