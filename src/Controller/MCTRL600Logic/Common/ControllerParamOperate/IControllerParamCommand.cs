/*
 * Contract for a controller operator that enters and leaves smart mode and shows hit-screen
 * patterns, either in a DVI window or through scan board registers, and adds and removes lit
 * points.
 */
using Common.Params;
using Common.SmartSetting.Enum;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using SI.ControllerNetworkLayer;
using System.Collections.Generic;

namespace ControllerParamOperate
{
    public interface IControllerParamCommand
    {
        PackageResult EnterSmartMode(List<AbstractEquipment> listEquip = null);
        PackageResult ExitSmartMode(List<AbstractEquipment> listEquip = null);
        /// <summary>
        /// The tests show this returning false and doing nothing for a null parameter.
        /// </summary>
        bool SetDVIHitScreenDisplay(AutoSetStepType autoStepType, HitScreenParam hitScreenParam);
        bool SetCbbHitScreenDisplay(AutoSetStepType autoStepType, HitScreenParam hitScreenParam);
        void AddLightPoint(int count = 1);
        bool ExitDVIHitScreenDisplay(AutoSetStepType autoStepType);
        void ClearAllLightPoint();
        /// <summary>
        /// The tests show the count stopping at zero.
        /// </summary>
        void RemoveLightPoint(int count = 1);
        PackageResult SetControlSmartMode(ControlWorkMode mode, List<AbstractEquipment> listEquip = null);
        void RememberTotalPointBeforeCutMode();
        bool IsHitScreenDisplay();
    }
}
