// The example host (it plays Unity's part): the console that shows the game's log. GameManager.Log appends a
// "CPAPI" filter tag for the maker's console plugin to each message; this writer shows the tag as a prefix
// ("[Game] Phase: BEGIN") and passes every other line through unchanged.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BeastBreaker.Example.Host
{
    public class GameLogWriter : TextWriter
    {
        private const string FilterTag = "\nCPAPI:";
        private static readonly Regex FilterName = new Regex("\"name\":\"([^\"]*)\"");

        private readonly TextWriter inner;

        public GameLogWriter(TextWriter inner)
        {
            this.inner = inner;
        }

        public override Encoding Encoding => inner.Encoding;

        public override void Write(char value)
        {
            inner.Write(value);
        }

        public override void Write(string value)
        {
            inner.Write(value);
        }

        public override void WriteLine(string value)
        {
            int tag = value == null ? -1 : value.IndexOf(FilterTag, System.StringComparison.Ordinal);
            if (tag < 0)
            {
                inner.WriteLine(value);
                return;
            }

            Match match = FilterName.Match(value, tag);
            string filter = match.Success ? match.Groups[1].Value : "Log";
            inner.WriteLine($"[{filter}] {value.Substring(0, tag)}");
        }

        public override void Flush()
        {
            inner.Flush();
        }
    }
}
