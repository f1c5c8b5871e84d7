// Stand-in for TMPro's TMP_Text (TextMesh Pro package, not available here): holds its text and font settings and
// draws nothing; textInfo reports the <link> tags of the text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSizeMax = 72f;

        private TMP_TextInfo m_textInfo;
        private string m_textInfoSource;

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public float fontSizeMax
        {
            get => m_fontSizeMax;
            set => m_fontSizeMax = value;
        }

        public float alpha
        {
            get => color.a;
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }

        // TextMesh Pro fills this when it lays the text out; here the text is parsed for its links on demand.
        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_textInfo == null || m_textInfoSource != m_text)
                {
                    m_textInfo = new TMP_TextInfo(this, m_text);
                    m_textInfoSource = m_text;
                }
                return m_textInfo;
            }
        }
    }
}
