/*
 * Builds plain uGUI objects in code: a sized Text, a Button labelled by such a Text, and an
 * InputField whose placeholder and typed text are two more Texts. The input field writes each
 * change into ConditionList.name and calls ConditionUI.ChangeProgrammeName when editing ends.
 * Creating one therefore ties it to the search conditions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MOD_Telvevik.Tool.UI
{
    internal static class CreateUI
    {
        public static GameObject NewText(string text, Vector2 sizeDelta, TextAnchor alignment, int fontSize)
        {
            GameObject gameObject = new GameObject("Text");
            gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
            Text textComponent = gameObject.AddComponent<Text>();
            textComponent.text = text;
            textComponent.alignment = alignment;
            textComponent.fontSize = fontSize;
            return gameObject;
        }

        /// <summary>
        /// A button with a child Text.
        /// </summary>
        public static GameObject NewButton(Action onClick, Vector3 position, Transform parent, string text)
        {
            GameObject gameObject = new GameObject("Button");
            // With worldPositionStays false the object keeps its local values, so the
            // localPosition set next is measured from the parent.
            gameObject.transform.SetParent(parent, false);
            gameObject.transform.localPosition = position;
            gameObject.AddComponent<Button>().onClick.AddListener(onClick);
            // The label is 135 by 45, centred, font size 20; the button object itself is given no
            // size here.
            NewText(text, new Vector2(135, 45), TextAnchor.MiddleCenter, 20).transform.SetParent(gameObject.transform, false);
            return gameObject;
        }

        /// <summary>
        /// The search field: its text is the name condition, and a finished edit renames presets.
        /// </summary>
        public static GameObject NewInputField(GameObject parent, Vector3 position, string placeholder)
        {
            GameObject gameObject = new GameObject("InputField");
            gameObject.transform.SetParent(parent.transform, false);
            gameObject.transform.localPosition = position;
            // The field, its placeholder and its text all use 300 by 45, so both Texts cover the
            // whole field.
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 45);
            InputField inputField = gameObject.AddComponent<InputField>();
            GameObject placeholderText = NewText(placeholder, new Vector2(300, 45), TextAnchor.MiddleLeft, 20);
            placeholderText.transform.SetParent(gameObject.transform, false);
            // The placeholder Text shows the hint while the field is empty; textComponent shows
            // what is typed.
            inputField.placeholder = placeholderText.GetComponent<Text>();
            GameObject text = NewText("", new Vector2(300, 45), TextAnchor.MiddleLeft, 20);
            text.transform.SetParent(gameObject.transform, false);
            inputField.textComponent = text.GetComponent<Text>();
            // onValueChanged fires on every edit, so ConditionList.name follows the typed text,
            // including an empty string once the field is cleared.
            inputField.onValueChanged.AddListener(new Action<string>(x => ConditionList.name = x));
            // The lambda drops the finished string, so ChangeProgrammeName is called with no
            // argument each time editing ends.
            inputField.onEndEdit.AddListener(new Action<string>(x => ConditionUI.ChangeProgrammeName()));
            return gameObject;
        }
    }
}
