// Stand-in for the TextMesh Pro text component (TMPro): holds its text and colour.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
