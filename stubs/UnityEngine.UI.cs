// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the controls and
// layout components the mod builds windows from. UnityAction converts from System.Action, as the
// Il2Cpp interop layer lets it. An install in the game builds against the real assemblies instead.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityAction
    {
        private readonly System.Action action;
        private UnityAction(System.Action action) => this.action = action;
        public void Invoke() => action();
        public static implicit operator UnityAction(System.Action action) => new UnityAction(action);
    }

    public class UnityAction<T0>
    {
        private readonly System.Action<T0> action;
        private UnityAction(System.Action<T0> action) => this.action = action;
        public void Invoke(T0 arg0) => action(arg0);
        public static implicit operator UnityAction<T0>(System.Action<T0> action) => new UnityAction<T0>(action);
    }

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                call.Invoke();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray())
            {
                call.Invoke(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        /// <summary>
        /// Starts at 0 in this stub, while Unity's Text starts at a font size of 14.
        /// </summary>
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public class Selectable : MonoBehaviour { }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

        internal override Component Copy()
        {
            var copy = (Button)base.Copy();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; private set; } = new ToggleEvent();
        private bool m_IsOn;

        /// <summary>Fires onValueChanged only when the value changes.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        internal override Component Copy()
        {
            var copy = (Toggle)base.Copy();
            copy.onValueChanged = new ToggleEvent();
            return copy;
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; private set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; private set; } = new SubmitEvent();
        public Graphic placeholder { get; set; }
        public Text textComponent { get; set; }
        private string m_Text = "";

        /// <summary>Typing: fires onValueChanged when the text changes.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                if (m_Text != value)
                {
                    m_Text = value;
                    if (textComponent != null)
                    {
                        textComponent.text = value;
                    }
                    onValueChanged.Invoke(value);
                }
            }
        }

        internal override Component Copy()
        {
            var copy = (InputField)base.Copy();
            copy.onValueChanged = new OnChangeEvent();
            copy.onEndEdit = new SubmitEvent();
            return copy;
        }
    }

    /// <summary>
    /// Has no members in this stub, while Unity's LayoutElement carries min, preferred and flexible
    /// sizes and ignoreLayout.
    /// </summary>
    public class LayoutElement : MonoBehaviour { }

    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }

    public abstract class LayoutGroup : MonoBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
        public bool childScaleWidth { get; set; }
        public bool childScaleHeight { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        /// <summary>
        /// Starts at zero in this stub, while Unity's GridLayoutGroup starts with 100 by 100 cells.
        /// </summary>
        public Vector2 cellSize { get; set; }
        public Constraint constraint { get; set; }
        /// <summary>
        /// Starts at 0 in this stub, while Unity's GridLayoutGroup starts at 2.
        /// </summary>
        public int constraintCount { get; set; }
    }
}
