using MelonLoader;

namespace MOD_Telvevik.Tool.Melon
{
    /// <summary>
    /// The mod's MelonPreferences category. SavePath is the ini file that holds the search presets,
    /// the locked born lucks and the saved looks.
    /// </summary>
    internal class PreferencesCategory
    {
        public MelonPreferences_Entry<bool> IsSaveLastCreatData { get; }
        public MelonPreferences_Entry<bool> IsAbleSelectFateFeature { get; }
        public MelonPreferences_Entry<bool> IsSelectMax { get; }
        public MelonPreferences_Entry<string> SavePath { get; }

        public PreferencesCategory()
        {
            MelonPreferences_Category category = MelonPreferences.CreateCategory("MOD_Telvevik");
            IsSaveLastCreatData = category.CreateEntry("IsSaveLastCreatData", true, "创建角色时保存并读取上次的气运和外观");
            IsAbleSelectFateFeature = category.CreateEntry("IsAbleSelectFateFeature", false, "创建角色时没有命格气运则加一个");
            IsSelectMax = category.CreateEntry("IsSelectMax", true, "道具数量框默认选最大可选数量");
            SavePath = category.CreateEntry("SavePath", "UserData/MOD_Telvevik.ini", "数据保存路径");
        }
    }
}
