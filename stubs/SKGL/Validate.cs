// Stand-in for SKGL, the licence-key library, which no package registry serves. It refuses every
// key: the licence check stays in force, and the programs run within their trial limits.
namespace SKGL
{
    public class Validate
    {
        public string Key { get; set; }

        public string secretPhase { get; set; }

        public bool IsValid
        {
            get { return false; }
        }

        public bool[] Features
        {
            get { return null; }
        }

        public int DaysLeft
        {
            get { return 0; }
        }
    }
}
