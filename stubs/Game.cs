// Stand-in for the game: the global g (conf, ui, world, data, timer) with small default tables,
// and the game's tools (GameTool, CommonTool, CallQueue, UITipItem, BigFightExtensions). Only the
// members the mod calls are here. An install in the game builds against the game's Assembly-CSharp.
using System;
using System.Collections.Generic;
using System.Linq;

public static class g
{
    public static ConfMgr conf = new ConfMgr();
    public static UIMgr ui = new UIMgr();
    public static WorldMgr world;
    public static DataMgr data = new DataMgr();
    public static TimerMgr timer = new TimerMgr();
}

public class ConfBaseItem
{
    public int id;
}

public class ConfBase<TItem> where TItem : ConfBaseItem
{
    public Il2CppSystem.Collections.Generic.List<TItem> _allConfList = new Il2CppSystem.Collections.Generic.List<TItem>();
    public ConfBase(params TItem[] items) => _allConfList.AddRange(items);
    public TItem GetItem(int id) => _allConfList.Find(x => x.id == id);
}

public class ConfRoleCreateSexItem : ConfBaseItem { public string sex; }
public class ConfRoleRaceItem : ConfBaseItem { public string race; }
public class ConfRoleCreateCharacterItem : ConfBaseItem { public string sc5asd_sd34; }
public class ConfWorldAreaBaseItem : ConfBaseItem { public string name; }
public class ConfFateFeatureItem : ConfBaseItem { public string desc; }
public class ConfBattleSkillRealizeCostItem : ConfBaseItem { public int item; }

public class ConfRoleGradeItem : ConfBaseItem
{
    public int grade;
    public string gradeName;
}

public class ConfRoleGrade : ConfBase<ConfRoleGradeItem>
{
    public string GetGradeNameNoSuffix(int grade) => GameTool.LS(_allConfList.First(x => x.grade == grade).gradeName);
}

public class ConfRoleBeautyItem : ConfBaseItem
{
    public string text;
    public int beauty;
}

public class ConfRoleBeauty : ConfBase<ConfRoleBeautyItem>
{
    public ConfRoleBeauty(params ConfRoleBeautyItem[] items) : base(items) { }
    /// <summary>The highest row whose beauty the value reaches.</summary>
    public ConfRoleBeautyItem GetItemInBeauty(int beauty) => _allConfList.Last(x => x.beauty <= beauty);
}

public class ConfRoleCreateFeatureItem : ConfBaseItem
{
    public string name;
    public int level;
    public int type;
    public string duration;
    public string effect;
    public string introduceText;
}

public class ConfRoleCreateFeature : ConfBase<ConfRoleCreateFeatureItem>
{
    public ConfRoleCreateFeature(params ConfRoleCreateFeatureItem[] items) : base(items) { }

    /// <summary>Rolls count different born lucks of the given type.</summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public Il2CppSystem.Collections.Generic.List<ConfRoleCreateFeatureItem> RandomItems(int type, int count)
    {
        var source = _allConfList.Where(x => x.type == type).ToList();
        var result = new Il2CppSystem.Collections.Generic.List<ConfRoleCreateFeatureItem>();
        while (result.Count < count && source.Count > 0)
        {
            int index = CommonTool.Random(0, source.Count);
            result.Add(source[index]);
            source.RemoveAt(index);
        }
        return result;
    }
}

public enum SchoolPostType { none, beShi, longtou, inner, outer }

public class ConfSchoolPostItem : ConfBaseItem
{
    public SchoolPostType postType;
    public string name;
}

public class ConfSchoolPost : ConfBase<ConfSchoolPostItem>
{
    public ConfSchoolPost(params ConfSchoolPostItem[] items) : base(items) { }
    public string GetPostName(SchoolPostType postType) => GameTool.LS(_allConfList.Find(x => x.postType == postType)?.name);
    public string GetPostName(WorldUnitBase unit) => unit.data.school == null ? "" : GetPostName(unit.data.schoolPostType);
}

public enum MartialType { None, PhyAtk }

public class ConfBattleSkillTrainItem : ConfBaseItem
{
    public int grade;
    public MartialType martialType;
    public int level;
    public int costItem;
}

public class ConfBattleSkillTrain : ConfBase<ConfBattleSkillTrainItem>
{
    public ConfBattleSkillTrainItem GetItem(int grade, MartialType martialType, int level)
    {
        return _allConfList.Find(x => x.grade == grade && x.martialType == martialType && x.level == level);
    }
}

/// <summary>The game's tables, with a few rows each.</summary>
public class ConfMgr
{
    public ConfBase<ConfRoleCreateSexItem> roleCreateSex = new ConfBase<ConfRoleCreateSexItem>(
        new ConfRoleCreateSexItem { id = 1, sex = "男" }, new ConfRoleCreateSexItem { id = 2, sex = "女" });
    public ConfBase<ConfRoleRaceItem> roleRace = new ConfBase<ConfRoleRaceItem>(
        new ConfRoleRaceItem { id = 1, race = "人族" }, new ConfRoleRaceItem { id = 2, race = "妖族" });
    public ConfRoleGrade roleGrade = new ConfRoleGrade();
    public ConfRoleBeauty roleBeauty = new ConfRoleBeauty(
        new ConfRoleBeautyItem { id = 1, text = "平平", beauty = 0 },
        new ConfRoleBeautyItem { id = 2, text = "清秀", beauty = 300 },
        new ConfRoleBeautyItem { id = 3, text = "倾城", beauty = 600 });
    public ConfBase<ConfRoleCreateCharacterItem> roleCreateCharacter = new ConfBase<ConfRoleCreateCharacterItem>(
        new ConfRoleCreateCharacterItem { id = 1, sc5asd_sd34 = "无私" }, new ConfRoleCreateCharacterItem { id = 2, sc5asd_sd34 = "义气" },
        new ConfRoleCreateCharacterItem { id = 3, sc5asd_sd34 = "邪恶" }, new ConfRoleCreateCharacterItem { id = 4, sc5asd_sd34 = "孤僻" },
        new ConfRoleCreateCharacterItem { id = 19, sc5asd_sd34 = "忠贞" });
    public ConfBase<ConfWorldAreaBaseItem> worldAreaBase = new ConfBase<ConfWorldAreaBaseItem>(
        new ConfWorldAreaBaseItem { id = 1, name = "东荒" }, new ConfWorldAreaBaseItem { id = 2, name = "西漠" },
        new ConfWorldAreaBaseItem { id = 3, name = "南疆" });
    public ConfRoleCreateFeature roleCreateFeature = new ConfRoleCreateFeature(
        new ConfRoleCreateFeatureItem { id = 2426, name = "剑痴", level = 4, type = 1, duration = "-1", effect = "1" },
        new ConfRoleCreateFeatureItem { id = 1720, name = "天眷", level = 5, type = 1, duration = "-1", effect = "2" },
        new ConfRoleCreateFeatureItem { id = 1104, name = "福缘", level = 3, type = 1, duration = "-1", effect = "3" },
        new ConfRoleCreateFeatureItem { id = 3001, name = "神魂", level = 6, type = 1, duration = "-1", effect = "4" },
        new ConfRoleCreateFeatureItem { id = 3002, name = "一丝元魂", level = 6, type = 2, duration = "-1", effect = "5" },
        new ConfRoleCreateFeatureItem { id = 5001, name = "天命之子", level = 6, type = 3, duration = "-1", effect = "6" });
    public ConfBase<ConfFateFeatureItem> fateFeature = new ConfBase<ConfFateFeatureItem>(
        new ConfFateFeatureItem { id = 5001, desc = "命中注定的天命之子" });
    public ConfSchoolPost schoolPost = new ConfSchoolPost(
        new ConfSchoolPostItem { id = 1, postType = SchoolPostType.beShi, name = "宗主" },
        new ConfSchoolPostItem { id = 2, postType = SchoolPostType.longtou, name = "大长老" },
        new ConfSchoolPostItem { id = 3, postType = SchoolPostType.inner, name = "内门弟子" },
        new ConfSchoolPostItem { id = 4, postType = SchoolPostType.outer, name = "外门弟子" });
    public ConfBase<ConfBattleSkillRealizeCostItem> battleSkillRealizeCost = new ConfBase<ConfBattleSkillRealizeCostItem>();
    public ConfBattleSkillTrain battleSkillTrain = new ConfBattleSkillTrain();

    public ConfMgr()
    {
        string[] gradeNames = { "练气", "筑基", "结晶", "金丹", "具灵", "元婴", "化神", "悟道", "羽化", "登仙" };
        for (int grade = 1; grade <= gradeNames.Length; grade++)
        {
            roleGrade._allConfList.Add(new ConfRoleGradeItem { id = grade * 2 - 1, grade = grade, gradeName = gradeNames[grade - 1] });
            roleGrade._allConfList.Add(new ConfRoleGradeItem { id = grade * 2, grade = grade, gradeName = gradeNames[grade - 1] });
            battleSkillRealizeCost._allConfList.Add(new ConfBattleSkillRealizeCostItem { id = grade, item = 6000 + grade });
            foreach (int level in new[] { 1, 5, 9 })
            {
                battleSkillTrain._allConfList.Add(new ConfBattleSkillTrainItem { grade = grade, martialType = MartialType.PhyAtk, level = level, costItem = 7000 + grade * 10 + level });
            }
        }
    }
}

public static class GameTool
{
    /// <summary>The text of a localisation key; the stand-in tables hold their texts as keys.</summary>
    public static string LS(string key) => key ?? "";
    public static void RunInMainThread(Il2CppSystem.Action call) => call.Invoke();
}

public static class CommonTool
{
    private static readonly Random random = new Random();
    /// <summary>From min to max, max excluded.</summary>
    public static int Random(int min, int max) => random.Next(min, max);
}

public class TimerMgr
{
    /// <summary>Runs the call, then the end call.</summary>
    public void Thread(Il2CppSystem.Action call, Il2CppSystem.Action endCall)
    {
        call.Invoke();
        endCall?.Invoke();
    }
}

/// <summary>Runs its calls in order; Run starts the first, and each call starts the next with Next.</summary>
public class CallQueue
{
    private readonly List<Il2CppSystem.Action> calls = new List<Il2CppSystem.Action>();
    private int index;
    public void Add(Il2CppSystem.Action call) => calls.Add(call);

    public void Run()
    {
        index = 0;
        Next();
    }

    public void Next()
    {
        if (index < calls.Count)
        {
            calls[index++].Invoke();
        }
    }
}

public class UITipItem
{
    public static List<string> tips = new List<string>();

    public static void AddTip(string text, float time = 2f)
    {
        tips.Add(text);
        Console.WriteLine("[提示] " + text);
    }
}

public static class BigFightExtensions
{
    public static bool IsHero(this WorldUnitBase unit) => g.data.world.heroUnitID.Contains(unit.data.unitData.unitID);
    public static bool IsPreHero(this WorldUnitBase unit) => g.data.world.preHeroUnitID.Contains(unit.data.unitData.unitID);
}

public class DataStruct<T1, T2, T3>
{
    public T1 t1;
    public T2 t2;
    public T3 t3;

    public DataStruct(T1 t1, T2 t2, T3 t3)
    {
        this.t1 = t1;
        this.t2 = t2;
        this.t3 = t3;
    }
}
