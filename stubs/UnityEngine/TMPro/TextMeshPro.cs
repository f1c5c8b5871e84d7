// Stand-in for TMPro's TextMeshPro and TextMeshProUGUI (TextMesh Pro package, not available here): the world-space
// and UI text components; both only hold their text (see TMP_Text).
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
