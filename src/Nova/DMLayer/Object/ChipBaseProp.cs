/*
 * Per-chip flags for CBB and P615 support, looked up by chip type.
 */
namespace Nova.DMLayer.Object
{
    public class ChipBaseProp
    {
        public bool SupportCbb;
        public bool SupportP615;
    }
}
