// Stand-in for TMPro's TMP_TextInfo and TMP_LinkInfo (TextMesh Pro package, not available here): the links
// (<link="id">text</link>) found in a text, with their id and text. Glyph geometry is not computed here.
using System.Collections.Generic;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int linkCount;
        public TMP_LinkInfo[] linkInfo;

        public TMP_TextInfo(TMP_Text textComponent, string text)
        {
            this.textComponent = textComponent;
            List<TMP_LinkInfo> links = ParseLinks(textComponent, text ?? "");
            linkCount = links.Count;
            linkInfo = links.ToArray();
        }

        // Reads each <link=id> or <link="id"> ... </link>; character indices count only the characters that are
        // shown (rich text tags excluded), as TextMesh Pro counts them.
        private static List<TMP_LinkInfo> ParseLinks(TMP_Text component, string text)
        {
            List<TMP_LinkInfo> links = new List<TMP_LinkInfo>();
            int visibleIndex = 0;
            int openLink = -1;
            int i = 0;
            while (i < text.Length)
            {
                if (text[i] == '<')
                {
                    int close = text.IndexOf('>', i + 1);
                    if (close != -1)
                    {
                        string tag = text.Substring(i + 1, close - i - 1);
                        if (tag.StartsWith("link=") || tag.StartsWith("link "))
                        {
                            string id = tag.Substring(5).Trim().Trim('"', '\'');
                            TMP_LinkInfo info = new TMP_LinkInfo(component, id);
                            info.linkIdFirstCharacterIndex = text.IndexOf(id, i + 5, System.StringComparison.Ordinal);
                            info.linkIdLength = id.Length;
                            info.linkTextfirstCharacterIndex = visibleIndex;
                            links.Add(info);
                            openLink = links.Count - 1;
                            i = close + 1;
                            continue;
                        }
                        if (tag == "/link")
                        {
                            if (openLink != -1)
                            {
                                TMP_LinkInfo info = links[openLink];
                                info.linkTextLength = visibleIndex - info.linkTextfirstCharacterIndex;
                                info.SetLinkText(VisibleText(text, info, i));
                                links[openLink] = info;
                                openLink = -1;
                            }
                            i = close + 1;
                            continue;
                        }
                        if (IsRichTextTag(tag))
                        {
                            i = close + 1;
                            continue;
                        }
                    }
                }
                visibleIndex++;
                i++;
            }
            return links;
        }

        private static string VisibleText(string text, TMP_LinkInfo info, int linkEnd)
        {
            // The link's text is what lies between its opening tag and linkEnd, without tags.
            int start = text.LastIndexOf("<link", linkEnd, System.StringComparison.Ordinal);
            start = text.IndexOf('>', start) + 1;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = start;
            while (i < linkEnd)
            {
                if (text[i] == '<')
                {
                    int close = text.IndexOf('>', i + 1);
                    if (close != -1 && close < linkEnd && IsRichTextTag(text.Substring(i + 1, close - i - 1)))
                    {
                        i = close + 1;
                        continue;
                    }
                }
                sb.Append(text[i]);
                i++;
            }
            return sb.ToString();
        }

        private static bool IsRichTextTag(string tag)
        {
            if (tag.Length == 0)
            {
                return false;
            }
            string name = tag.TrimStart('/');
            int end = 0;
            while (end < name.Length && (char.IsLetter(name[end]) || name[end] == '-'))
            {
                end++;
            }
            name = name.Substring(0, end).ToLowerInvariant();
            switch (name)
            {
                case "b":
                case "i":
                case "u":
                case "s":
                case "color":
                case "size":
                case "alpha":
                case "font":
                case "mark":
                case "sprite":
                case "sup":
                case "sub":
                case "link":
                case "align":
                case "cspace":
                case "indent":
                case "line-height":
                case "margin":
                case "nobr":
                case "noparse":
                case "rotate":
                case "smallcaps":
                case "lowercase":
                case "uppercase":
                case "style":
                case "voffset":
                case "width":
                    return true;
                default:
                    return tag.StartsWith("#");
            }
        }
    }

    public struct TMP_LinkInfo
    {
        public TMP_Text textComponent;
        public int hashCode;
        public int linkIdFirstCharacterIndex;
        public int linkIdLength;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;

        private string m_LinkId;
        private string m_LinkText;

        internal TMP_LinkInfo(TMP_Text textComponent, string linkId)
        {
            this.textComponent = textComponent;
            m_LinkId = linkId;
            m_LinkText = "";
            hashCode = linkId.GetHashCode();
            linkIdFirstCharacterIndex = 0;
            linkIdLength = linkId.Length;
            linkTextfirstCharacterIndex = 0;
            linkTextLength = 0;
        }

        internal void SetLinkText(string linkText)
        {
            m_LinkText = linkText;
        }

        public string GetLinkID() => m_LinkId ?? "";

        public string GetLinkText() => m_LinkText ?? "";
    }
}
