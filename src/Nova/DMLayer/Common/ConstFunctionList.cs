/*
 * Process-wide card flags for CBB and P615 scan board drawing.
 */
namespace Nova.DMLayer.Common
{
    public class ConstFunctionList
    {
        public static readonly ConstFunctionList Instance = new ConstFunctionList();
        public bool IsSupportScanCbb;
        public bool IsSupportScanP615;
    }
}
