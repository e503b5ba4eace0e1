/*
 * Process-wide holder of the next-step parameters: chip type, module group and chips per colour,
 * which are read when a hit-screen step runs.
 */
namespace Common.SmartSetting.CommonData
{
    public class SmartSettingConstValue
    {
        public static readonly SmartSettingConstValue Instance = new SmartSettingConstValue();
        public NextStepParam NextStepParamInstance = new NextStepParam();
    }

    public class NextStepParam
    {
        public string ChipType;
        public int ModuleGroup;
        public int ChipNumPerColor;
    }
}
