// Stand-in for TextMeshPro (TMPro): the text component of the game's text windows. An install in
// the game builds against the real Unity.TextMeshPro assembly instead.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
    }
}
