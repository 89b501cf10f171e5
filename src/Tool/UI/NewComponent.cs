using System;
using UnityEngine;

namespace MOD_Telvevik.Tool.UI
{
    internal static class NewComponent
    {
        /// <summary>
        /// Shows the tip while the pointer is over the object. An empty tip adds nothing.
        /// </summary>
        public static void AddUIEventListener(GameObject gameObject, string tip)
        {
            if (string.IsNullOrEmpty(tip))
            {
                return;
            }
            UIEventListener listener = gameObject.AddComponent<UIEventListener>();
            listener.onMouseEnterCall = new Action(() => g.ui.OpenUI<UISkyTip>(UIType.SkyTip).InitData(tip));
            listener.onMouseExitCall = new Action(() => g.ui.CloseUI(UIType.SkyTip));
        }
    }
}
