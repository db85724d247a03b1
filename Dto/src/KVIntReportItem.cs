/*
 * A key paired with an integer value for report output.
 */
using System;

namespace Dto {
    [Serializable]
    public class KVIntReportItem {

        public string Key { get; set; }

        public int Value { get; set; }
    }
}
