// Stand-in for the game's world and unit data: g.world (units, buildings and the player), g.data
// (the world's marks, troubles and heroes), and each unit's property, dynamic, relation, prop and
// skill data. An install in the game builds against the game's Assembly-CSharp instead.
using System.Linq;
using DataUnit;
using Il2CppSystem.Collections.Generic;

public enum UnitSexType { None, Man, Woman }

public enum UnitRelationType { None, HeroGroup, FriendHeroGroup, Family, FriendFamilyGroup, Friend, ButtStart, ZeroOne, ToZero, FromZero, Hate }

public class WorldMgr
{
    public WorldUnitBase playerUnit;
    public WorldUnitMgr unit = new WorldUnitMgr();
    public WorldBuildMgr build = new WorldBuildMgr();
}

/// <summary>allUnit holds the living units, the player among them.</summary>
public class WorldUnitMgr
{
    public List<WorldUnitBase> allUnit = new List<WorldUnitBase>();

    public List<WorldUnitBase> GetUnits(bool isContainsPlayer)
    {
        return new List<WorldUnitBase>(allUnit.Where(x => isContainsPlayer || x != g.world.playerUnit));
    }

    public List<WorldUnitBase> GetUnitsInArea(int areaID, bool isContainsPlayer)
    {
        return new List<WorldUnitBase>(GetUnits(isContainsPlayer).Where(x => x.data.areaID == areaID));
    }

    public WorldUnitBase GetUnit(string unitID) => allUnit.Find(x => x.data.unitData.unitID == unitID);

    /// <summary>The game making a unit (of race 1, area 1, traits 1, 2 and 4), for the example and tests.</summary>
    public WorldUnitBase CreateUnit(string unitID, string name, UnitSexType sex, int gradeID, int beauty)
    {
        var unit = new WorldUnitBase();
        var property = unit.data.unitData.propertyData;
        unit.data.unitData.unitID = unitID;
        (property.name, property.sex, property.race, property.gradeID, property.beauty) = (name, sex, 1, gradeID, beauty);
        (property.inTrait, property.outTrait1, property.outTrait2) = (1, 2, 4);
        (unit.data.dynUnitData.sex.value, unit.data.dynUnitData.gradeID.value, unit.data.dynUnitData.beauty.value) = ((int)sex, gradeID, beauty);
        unit.data.areaID = 1;
        allUnit.Add(unit);
        return unit;
    }
}

public class WorldBuildMgr
{
    public List<MapBuildBase> allBuild = new List<MapBuildBase>();
    public List<T> GetBuilds<T>() where T : MapBuildBase => new List<T>(allBuild.OfType<T>());
}

public class MapBuildData
{
    public string id;
}

public class MapBuildBase
{
    public string name;
    public MapBuildData buildData = new MapBuildData();
}

public class MapBuildSchool : MapBuildBase
{
    /// <summary>The sect a branch belongs to; null for a top sect.</summary>
    public MapBuildSchool mainSchool;
    public MapBuildSchool GetTopSchool() => mainSchool ?? this;
}

public class DataMgr
{
    public DataWorld world = new DataWorld();
}

public class DataWorld
{
    public List<string> marksUnitID = new List<string>();
    public List<string> heroUnitID = new List<string>();
    public List<string> preHeroUnitID = new List<string>();
    public TroubleData troubleData = new TroubleData();

    public class TroubleData
    {
        public List<TroubleUnitData> units = new List<TroubleUnitData>();
    }

    public class TroubleUnitData
    {
        public string unitID;
    }
}

public class WorldUnitBase
{
    public WorldUnitData data = new WorldUnitData();
    public List<WorldUnitLuckBase> allLuck = new List<WorldUnitLuckBase>();
}

public class WorldUnitLuckBase
{
    public ConfRoleCreateFeatureItem luckConf;
}

public class WorldUnitData
{
    public UnitData unitData = new UnitData();
    public WorldUnitDynData dynUnitData = new WorldUnitDynData();
    public MapBuildSchool school;
    public SchoolPostType schoolPostType;
    public int areaID;

    /// <summary>The unit's props that the viewer can see.</summary>
    public PropsListData GetPropsList(WorldUnitBase viewer, bool isLook)
    {
        return new PropsListData { props = unitData.propData.allProps };
    }

    public class PropsListData
    {
        public List<PropsData> props;
        public bool HasProps(int propsID) => props.Exists(x => x.propsID == propsID);
    }
}

public class DynInt
{
    public int value;
}

public class WorldUnitDynData
{
    public DynInt beauty = new DynInt(), sex = new DynInt(), gradeID = new DynInt();
    public DynInt basisBlade = new DynInt(), basisSpear = new DynInt(), basisSword = new DynInt(),
        basisFist = new DynInt(), basisPalm = new DynInt(), basisFinger = new DynInt();
    public DynInt basisFire = new DynInt(), basisFroze = new DynInt(), basisThunder = new DynInt(),
        basisWind = new DynInt(), basisEarth = new DynInt(), basisWood = new DynInt();

    /// <summary>The highest weapon basis.</summary>
    public DynInt GetTopBasWp() => new[] { basisBlade, basisSpear, basisSword, basisFist, basisPalm, basisFinger }.OrderByDescending(x => x.value).First();

    /// <summary>The highest magic basis.</summary>
    public DynInt GetTopBasMg() => new[] { basisFire, basisFroze, basisThunder, basisWind, basisEarth, basisWood }.OrderByDescending(x => x.value).First();
}

public class PropsInfoBase
{
    public string name;
}

public class PropsData
{
    public int propsID;
    public int propsCount;
    public PropsInfoBase propsInfoBase = new PropsInfoBase();
    public int[] values = new int[0];
}

namespace DataUnit
{
    public class UnitData
    {
        public string unitID;
        public PropertyData propertyData = new PropertyData();
        public RelationData relationData = new RelationData();
        public PropData propData = new PropData();
        public Dictionary<string, ActionMartialData> allActionMartial = new Dictionary<string, ActionMartialData>();
    }

    public class PropertyData
    {
        public string name;
        public UnitSexType sex;
        public int race, gradeID, beauty, inTrait, outTrait1, outTrait2;
        public List<LuckData> bornLuck = new List<LuckData>();
        public string GetName() => name;
    }

    public class LuckData
    {
        public int id;
    }

    public class RelationData
    {
        /// <summary>The unit ids of the spouses, living or not.</summary>
        public List<string> married = new List<string>();
        public Dictionary<string, UnitRelationType> relation = new Dictionary<string, UnitRelationType>();

        public UnitRelationType GetRelation(WorldUnitBase unit)
        {
            return relation.TryGetValue(unit.data.unitData.unitID, out var type) ? type : UnitRelationType.None;
        }
    }

    public class PropData
    {
        public List<PropsData> allProps = new List<PropsData>();
        public int GetPropsNum(int propsID) => allProps.Where(x => x.propsID == propsID).Sum(x => x.propsCount);
    }

    /// <summary>A learnt skill; data.values[4] holds its kind.</summary>
    public class ActionMartialData
    {
        public PropsData data = new PropsData();
    }
}
