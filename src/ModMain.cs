/*
 * Registers the mod with MelonLoader; OnInitializeMelon fills two static fields, the preferences
 * category read by patches and tools, and the NPC search condition.
 */
using MelonLoader;
using MOD_Telvevik.Tool.Melon;

[assembly: MelonInfo(typeof(MOD_Telvevik.ModMain), "MOD_Telvevik", "1.0.0", "Telvevik")]

namespace MOD_Telvevik
{
    public class ModMain : MelonMod
    {
        internal static PreferencesCategory preferencesCategory;
        internal static UISeachNpcCondition uISeachNpcCondition;

        public override void OnInitializeMelon()
        {
            preferencesCategory = new PreferencesCategory();
            uISeachNpcCondition = new UISeachNpcCondition();
        }
    }
}
