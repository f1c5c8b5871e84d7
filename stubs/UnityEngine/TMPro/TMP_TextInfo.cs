// Stand-in for TMPro's TMP_TextInfo, TMP_CharacterInfo and TMP_LinkInfo (TextMesh Pro package, not available
// here): the links (<link="id">text</link>) found in a text, with their id and text, and a plain layout of the shown
// characters in the text's local space: fixed-size cells from the rect's top left, a new line at '\n' or where the
// next cell would pass the rect's width.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Turns a text string into its links and a layout of its shown characters. ParseLinks strips
    /// recognised tags, records each link's id, text and range of shown characters, and gathers the
    /// shown characters for Layout, which places each one in the rect's local space. In this stub,
    /// the constructor takes the text as an argument rather than getting it from a TextMesh Pro
    /// mesh update.
    /// </summary>
    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int linkCount;
        public TMP_LinkInfo[] linkInfo;
        public TMP_CharacterInfo[] characterInfo;

        /// <summary>
        /// Every character gets the same 10 by 20 cell, unlike TextMesh Pro, which sizes each
        /// character from its font's glyph metrics. A line breaks only when the next cell would
        /// pass the rect's width, even in the middle of a word.
        /// </summary>
        private const float CharacterWidth = 10f;
        private const float LineHeight = 20f;

        public TMP_TextInfo(TMP_Text textComponent, string text)
        {
            this.textComponent = textComponent;
            System.Text.StringBuilder shown = new System.Text.StringBuilder();
            List<TMP_LinkInfo> links = ParseLinks(textComponent, text ?? "", shown);
            linkCount = links.Count;
            linkInfo = links.ToArray();
            RectTransform rectTransform = textComponent.rectTransform;
            characterInfo = Layout(shown.ToString(), rectTransform != null ? rectTransform.rect : default);
        }

        private static TMP_CharacterInfo[] Layout(string shown, Rect rect)
        {
            TMP_CharacterInfo[] characters = new TMP_CharacterInfo[shown.Length];
            int column = 0;
            int line = 0;
            for (int i = 0; i < shown.Length; i++)
            {
                if (column > 0 && (column + 1) * CharacterWidth > rect.width)
                {
                    column = 0;
                    line++;
                }
                characters[i].bottomLeft = new Vector3(rect.xMin + column * CharacterWidth, rect.yMax - (line + 1) * LineHeight, 0f);
                characters[i].topRight = characters[i].bottomLeft + new Vector3(CharacterWidth, LineHeight, 0f);
                column++;
                if (shown[i] == '\n')
                {
                    column = 0;
                    line++;
                }
            }
            return characters;
        }

        // Reads each <link=id> or <link="id"> ... </link>; character indices count only the characters that are
        // shown (rich text tags excluded), as TextMesh Pro counts them; the shown characters go to shown.
        private static List<TMP_LinkInfo> ParseLinks(TMP_Text component, string text, System.Text.StringBuilder shown)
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
                shown.Append(text[i]);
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

        /// <summary>
        /// Only the tag names listed here, plus any tag starting with '#', count as tags. Other
        /// TextMesh Pro tags, such as &lt;br&gt;, &lt;pos&gt;, &lt;space&gt; and &lt;mspace&gt;,
        /// stay in the shown text in this stub, unlike TextMesh Pro, which treats them as tags.
        /// </summary>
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

    public struct TMP_CharacterInfo
    {
        public Vector3 bottomLeft;
        public Vector3 topRight;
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
