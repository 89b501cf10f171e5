/*
 * Shortcuts from a world unit to its stored data: the UnitData, its PropertyData and the dynamic
 * unit data. The overloads chain. A call with no argument fetches g.world.playerUnit, and one with
 * an int id looks the unit up by the id's string form. Both then go through the WorldUnitBase
 * version. IsHaveMarried checks the ids in the unit's relationData.married against the units that
 * g.world still finds.
 */
using DataUnit;

namespace MOD_Telvevik.Tool
{
    internal static class GameDate
    {
        /// <summary>
        /// The player's unit.
        /// </summary>
        public static WorldUnitBase GetUnit()
        {
            return g.world.playerUnit;
        }

        public static PropertyData PropertyData()
        {
            return PropertyData(GetUnit());
        }

        public static PropertyData PropertyData(WorldUnitBase worldUnitBase)
        {
            return UnitInfoData(worldUnitBase).propertyData;
        }

        public static PropertyData PropertyData(int unitID)
        {
            return PropertyData(g.world.unit.GetUnit(unitID.ToString()));
        }

        public static PropertyData PropertyData(WorldUnitData worldUnitData)
        {
            // Takes the data holder itself, so no unit lookup happens and no WorldUnitBase is
            // needed.
            return worldUnitData.unitData.propertyData;
        }

        public static UnitData UnitInfoData()
        {
            return UnitInfoData(GetUnit());
        }

        public static UnitData UnitInfoData(WorldUnitBase worldUnitBase)
        {
            return worldUnitBase.data.unitData;
        }

        public static WorldUnitDynData WorldUnitDynData(WorldUnitBase worldUnitBase)
        {
            return worldUnitBase.data.dynUnitData;
        }

        public static WorldUnitDynData WorldUnitDynData(int unitID)
        {
            return WorldUnitDynData(g.world.unit.GetUnit(unitID.ToString()));
        }

        /// <summary>
        /// True when the unit has no spouse: with isAll none at all, otherwise none still living.
        /// </summary>
        public static bool IsHaveMarried(WorldUnitBase worldUnitBase, bool isAll)
        {
            foreach (var spouseID in UnitInfoData(worldUnitBase).relationData.married)
            {
                // Example: married holds one id whose unit the world no longer finds. With isAll
                // false that id is passed over and the method returns true; with isAll true it
                // returns false at once.
                if (isAll || g.world.unit.GetUnit(spouseID) != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the unit has no living spouse.
        /// </summary>
        public static bool IsHaveMarried(int unitID)
        {
            return IsHaveMarried(g.world.unit.GetUnit(unitID.ToString()), false);
        }
    }
}
