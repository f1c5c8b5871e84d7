// Stand-in for UnityEngine.TextAsset (Unity engine, not available here): a text file's contents.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        [SerializeField] private string m_Text = "";

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        public string text => m_Text;

        public override string ToString() => m_Text;
    }
}
