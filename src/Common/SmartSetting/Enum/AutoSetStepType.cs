/*
 * Steps of the automatic setup flow, plus a module scan type with no named values.
 */
namespace Common.SmartSetting.Enum
{
    public enum AutoSetStepType
    {
        HitJudgeColor,
        HitJudgeConsistFirst,
        HitJudgeConsistSecond,
        HitJudgeConsistThird,
        BrightnessAdjust,
        DrawHitPoint
    }

    public enum ModuleScanType
    {
    }
}
