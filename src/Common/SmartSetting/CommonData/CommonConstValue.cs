/*
 * Process-wide holder of the receiver card whose constant data the setup code reads.
 */
using Nova.DMLayer.Object;

namespace Common.SmartSetting.CommonData
{
    public class CommonConstValue
    {
        public static readonly CommonConstValue Instance = new CommonConstValue();
        public ReceiverCard ReceiverCardInstance = new ReceiverCard();
    }
}
