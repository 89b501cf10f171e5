namespace MOD_Telvevik.Tool
{
    internal static class GameUI
    {
        /// <summary>
        /// The NPC list item last updated, set by its UpdateUI patch.
        /// </summary>
        public static UINPCUnitInfoListItem uINPCUnitInfoListItem { get; set; }

        public static void UpdateUI()
        {
            if (uINPCUnitInfoListItem != null)
            {
                uINPCUnitInfoListItem.UpdateUI();
            }
        }
    }
}
