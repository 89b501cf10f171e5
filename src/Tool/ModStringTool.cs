using System.Collections.Generic;
using System.Linq;
using MelonLoader;

namespace MOD_Telvevik.Tool
{
    internal static class ModStringTool
    {
        public static IniFile FindIniFile()
        {
            return new IniFile(ModMain.preferencesCategory.SavePath.Value);
        }

        public static bool IsIntStringList(List<string> strings)
        {
            return strings.TrueForAll(x => int.TryParse(x, out _));
        }

        /// <summary>
        /// True when the 设置 group saved under the preset that lastProgramme names holds "-1" or the
        /// setting's number, so a setting takes effect once 确定 has saved it.
        /// </summary>
        public static bool IsContainsValue(SettingType settingType)
        {
            IniFile iniFile = FindIniFile();
            string section = iniFile.GetString("lastProgramme", "方案", ConditionUI._Section);
            string[] settings = iniFile.GetString(section, ConditionList.setting, "0").Split('|');
            return settings.Contains("-1") || settings.Contains(((int)settingType).ToString());
        }
    }
}
