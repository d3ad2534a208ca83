using System.Collections.Generic;

namespace ValleTro
{
    /// <summary>
    /// The lucky box reply (22,8): the chests, the discount in tenths ("" for none) and its time text.
    /// </summary>
    public class BoxActivityVO
    {
        public List<BoxActivityItemValue> list;
        public string dis;
        public string time_str;
    }
}
