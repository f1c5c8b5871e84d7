// Stand-in for the maker's framework Vo (not published): StampInfo (global namespace), the serialized look of a
// text stamp. Nothing is drawn here, so it holds nothing that is read.
using System;

[Serializable]
public class StampInfo
{
}
