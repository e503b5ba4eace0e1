/*
 * Drives the hit-screen display shown during smart-setting steps for CX-mode controllers. Each
 * display method first looks up the chip properties for the configured chip type. When the chip
 * supports Cbb or P615 and the matching scan feature flag is on, commands go to the scan board
 * through SendScanBoardParameters; otherwise a BlankScreen form on the local display is created
 * and drawn. In the scan-board path, totalPointDraw counts the lit points; the form path hands
 * point changes to the form. A caller starts a step with SetDVIHitScreenDisplay, then adds or
 * removes points, and ends the step with ExitDVIHitScreenDisplay.
 */
using Common.Controls;
using Common.Params;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Enum;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.RegValue;
using Nova.SampleFrameWork.Common;
using ProtocalLibComomon;
using ScanBoardAccessor;
using SI.ControllerMode.Equipment;
using SI.ControllerNetworkLayer;
using Singleton;
using System.Collections.Generic;

namespace ControllerParamOperate
{
    /// <summary>
    /// Implements IControllerParamCommand; the three smart-mode methods return success without
    /// sending anything, so only the hit-screen methods do any work.
    /// </summary>
    public class CXControllerOperate : AbstractService<CXControllerOperate>, IControllerParamCommand
    {
        /// <summary>
        /// Set by SetDVIHitScreenDisplay, and replaced by ContrllerParamOperCommon.SetCommand when
        /// the operate object is swapped; null until one of these assigns it.
        /// </summary>
        internal BlankScreen _hitScreenForm;
        /// <summary>
        /// Running count of points lit in the scan-board path; AddLightPoint and RemoveLightPoint
        /// turn it into a line number and an offset within that line.
        /// </summary>
        int totalPointDraw = 0;
        /// <summary>
        /// Set to true when a form is shown and back to false when ExitDVIHitScreenDisplay closes
        /// it; the scan-board path never changes it.
        /// </summary>
        bool _isScreenForm = false;

        public PackageResult EnterSmartMode(List<AbstractEquipment> listEquip = null)
        {
            return PackageResult.Sucess;
        }

        public PackageResult ExitSmartMode(List<AbstractEquipment> listEquip = null)
        {
            return PackageResult.Sucess;
        }

        /// <summary>
        /// Returns false only for a null parameter; every other input returns true, including step
        /// types that have no case here.
        /// </summary>
        public bool SetDVIHitScreenDisplay(AutoSetStepType autoStepType, HitScreenParam hitScreenParam)
        {
            if (hitScreenParam == null)
            {
                return false;
            }

            ChipBaseProp chipProp = NormalSingleton<ChipManager>.Instance.GetChipBaseProp(SmartSettingConstValue.Instance.NextStepParamInstance.ChipType);
            if (chipProp != null && ((chipProp.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb) || 
                (chipProp.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615)))
            {
                // In this branch a form is created but not shown, so _hitScreenForm becomes
                // non-null while _isScreenForm keeps its value.
                _hitScreenForm = new BlankScreen();
                return this.SetCbbHitScreenDisplay(autoStepType, hitScreenParam);
            }

            switch (autoStepType)
            {
                // The three judge steps and brightness adjustment build the same form: it is
                // placed at the top-left above other windows, and SetDVIZoneInfo gets the back and
                // middle sizes and colors.
                case AutoSetStepType.HitJudgeColor:
                case AutoSetStepType.HitJudgeConsistFirst:
                case AutoSetStepType.HitJudgeConsistSecond:
                case AutoSetStepType.BrightnessAdjust:
                    _hitScreenForm = new BlankScreen();
                    _hitScreenForm.Left = 0;
                    _hitScreenForm.Top = 0;
                    _hitScreenForm.TopMost = true;
                    _hitScreenForm.SetDVIZoneInfo(hitScreenParam.BackWidth, hitScreenParam.BackHeight, hitScreenParam.MidWidth, hitScreenParam.MidHeight, hitScreenParam.BackColor, hitScreenParam.MidColor);
                    _isScreenForm = true;
                    _hitScreenForm.Show();
                    break;
                // The draw step builds the same zones, then splits the middle zone into a grid by
                // MidHeight and MidWidth and calls the form's AddLightPoint once before showing
                // it.
                case AutoSetStepType.DrawHitPoint:
                    _hitScreenForm = new BlankScreen();
                    _hitScreenForm.Left = 0;
                    _hitScreenForm.Top = 0;
                    _hitScreenForm.TopMost = true;
                    _hitScreenForm.SetDVIZoneInfo(hitScreenParam.BackWidth, hitScreenParam.BackHeight, hitScreenParam.MidWidth, hitScreenParam.MidHeight, hitScreenParam.BackColor, hitScreenParam.MidColor);
                    _hitScreenForm.GridSegmentation(hitScreenParam.MidHeight, hitScreenParam.MidWidth);
                    _hitScreenForm.AddLightPoint();
                    _isScreenForm = true;
                    _hitScreenForm.Show();
                    break;
                // Other step types create no form and still return true.
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Scan-board version of the hit screen: each step writes small byte arrays to fixed
        /// addresses through SendSmartColorEn; it returns false only for a null parameter.
        /// </summary>
        public bool SetCbbHitScreenDisplay(AutoSetStepType autoStepType, HitScreenParam hitScreenParam)
        {
            if (hitScreenParam == null)
            {
                return false;
            }
            // ModuleGroup is read 1-based and sent 0-based, e.g. group 1 is sent as byte 0.
            byte moduleGroupNumber = (byte)(SmartSettingConstValue.Instance.NextStepParamInstance.ModuleGroup - 1);
            // Only the first module's ScanType is read, and it is lowered by one before the cast
            // to ModuleScanType.
            ModuleScanType moduleScanType = (ModuleScanType)((int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1);
            // Later sent as two bytes, low byte first, e.g. 300 becomes 0x2C then 0x01; any bits
            // above 16 are dropped by the byte casts.
            uint totalPointCount = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.PointCountPerDriver;
            switch (autoStepType)
            {
                case AutoSetStepType.HitJudgeColor:
                case AutoSetStepType.HitJudgeConsistFirst:
                {
                    // First one byte goes to 0x02000104, then a five-byte block with 0x0a, the
                    // scan type, the two point-count bytes and the module group goes to
                    // 0x02000188.
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { 0x21 }, 0x02000104u);
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { 0x0a, (byte)moduleScanType, (byte)totalPointCount, (byte)(totalPointCount >> 0x08), moduleGroupNumber }, 0x02000188u);
                    break;
                }
                // This step sends only receiver-card constants; 0x020008B8 gets the card's
                // DataRGBCode and then the first module's DataRGBCode, and 0x020008B9 gets that
                // module's ParallelMode.
                case AutoSetStepType.HitJudgeConsistSecond:
                {
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { 0xE4 }, 0x0200087Eu);
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { 0xE4 }, 0x020008AEu);
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.DataRGBCode }, 0x020008B8u);
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DataRGBCode }, 0x020008B8u);
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ParallelMode }, 0x020008B9u);
                    break;
                }
                case AutoSetStepType.BrightnessAdjust:
                {
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { 0x71 }, 0x02000104u);
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { 0x0a, (byte)moduleScanType, (byte)totalPointCount, (byte)(totalPointCount >> 0x08), moduleGroupNumber }, 0x02000188u);
                    break;
                }
                // Same as brightness adjustment except that the scan-type byte is fixed at 0.
                case AutoSetStepType.HitJudgeConsistThird:
                {
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { 0x71 }, 0x02000104u);
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { 0x0A, 0x00, (byte)totalPointCount, (byte)(totalPointCount >> 0x08), moduleGroupNumber }, 0x02000188u);
                    break;
                }
                case AutoSetStepType.DrawHitPoint:
                    this.totalPointDraw = 0;
                    SendScanBoardParameters.Instance.Param.SendSmartColorEn(new byte[] { 0x71 }, 0x02000104u);
                    SendScanBoardParameters.Instance.Param.SendSmartDrawPoint(new byte[] { 0x00, 0x00, 0x00 });
                    break;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Packs each group into 8 bytes at offset 8*index of a fixed 1024-byte buffer: Red, Green,
        /// Blue and VRed, each as a 16-bit value with the low byte first. For example, group 1 with
        /// Red 0x1234 puts 0x34 at byte 8 and 0x12 at byte 9.
        /// </summary>
        public static byte[] ChipRegValuesToBytes(RegValueGroup[] chipRegGroupList)
        {
            // A null or empty array gives 1024 zero bytes.
            if ((chipRegGroupList == null) || (chipRegGroupList.Length == 0))
            {
                return new byte[1024];
            }

            byte[] lowerPwr = new byte[1024];
            for (int index = 0; index < chipRegGroupList.Length; index++)
            {
                // A null entry leaves its 8 bytes at zero, and later groups keep their positions.
                if (chipRegGroupList[index] == null)
                {
                    continue;
                }

                lowerPwr[(8 * index) + 0] = (byte)(chipRegGroupList[index].Red & 0xff);
                lowerPwr[(8 * index) + 1] = (byte)((chipRegGroupList[index].Red >> 8) & 0xff);
                lowerPwr[(8 * index) + 2] = (byte)(chipRegGroupList[index].Green & 0xff);
                lowerPwr[(8 * index) + 3] = (byte)((chipRegGroupList[index].Green >> 8) & 0xff);
                lowerPwr[(8 * index) + 4] = (byte)(chipRegGroupList[index].Blue & 0xff);
                lowerPwr[(8 * index) + 5] = (byte)((chipRegGroupList[index].Blue >> 8) & 0xff);
                lowerPwr[(8 * index) + 6] = (byte)(chipRegGroupList[index].VRed & 0xff);
                lowerPwr[(8 * index) + 7] = (byte)((chipRegGroupList[index].VRed >> 8) & 0xff);
            }
            return lowerPwr;
        }

        public void AddLightPoint(int count = 1)
        {
            // Points per line, e.g. a ChipNumPerColor of 2 gives 32.
            int pointsPerLine = SmartSettingConstValue.Instance.NextStepParamInstance.ChipNumPerColor * 16;

            ChipBaseProp chipProp = NormalSingleton<ChipManager>.Instance.GetChipBaseProp(SmartSettingConstValue.Instance.NextStepParamInstance.ChipType);
            if (chipProp != null && ((chipProp.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb) ||
                (chipProp.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615)))
            {
                // The count is raised before the command is built, so the board receives the new
                // total and not the step size.
                this.totalPointDraw += count;
                int totalPoint = this.totalPointDraw;
                byte lineNum = (byte)(totalPoint / pointsPerLine);
                uint offsetBytes = (uint)(totalPoint % pointsPerLine);
                // A count that fills a line exactly is sent as the previous line with a full
                // offset: with 32 points per line, 32 points send {0, 32, 0} and 33 points send
                // {1, 1, 0}.
                if (totalPoint >= pointsPerLine && offsetBytes == 0)
                {
                    SendScanBoardParameters.Instance.Param.SendSmartDrawPoint(new byte[] { (byte)(lineNum - 1), (byte)pointsPerLine, (byte)(pointsPerLine >> 8) });
                }
                else
                {
                    SendScanBoardParameters.Instance.Param.SendSmartDrawPoint(new byte[] { lineNum, (byte)offsetBytes, (byte)(offsetBytes >> 8) });
                }
            }
            else if (_hitScreenForm != null)
            {
                _hitScreenForm.AddLightPoint(count);
            }
        }

        /// <summary>
        /// In the scan-board path it sends the zero command and resets the counter but leaves any
        /// form untouched; otherwise it closes the form if one exists. Returns true in every case.
        /// </summary>
        public bool ExitDVIHitScreenDisplay(AutoSetStepType autoStepType)
        {
            ChipBaseProp chipProp = NormalSingleton<ChipManager>.Instance.GetChipBaseProp(SmartSettingConstValue.Instance.NextStepParamInstance.ChipType);
            if (chipProp != null && ((chipProp.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb) ||
                (chipProp.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615)))
            {
                SendScanBoardParameters.Instance.Param.SendSmartDrawPoint(new byte[] { 0x00, 0x00, 0x00 });
                this.totalPointDraw = 0;
                return true;
            }

            if (_hitScreenForm != null)
            {
                _hitScreenForm.Close();
                _isScreenForm = false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same branch rule as AddLightPoint: either the board gets the zero command and
        /// the counter resets, or the form deletes all its points.
        /// </summary>
        public void ClearAllLightPoint()
        {
            ChipBaseProp chipProp = NormalSingleton<ChipManager>.Instance.GetChipBaseProp(SmartSettingConstValue.Instance.NextStepParamInstance.ChipType);
            if (chipProp != null && ((chipProp.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb) ||
                (chipProp.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615)))
            {
                SendScanBoardParameters.Instance.Param.SendSmartDrawPoint(new byte[] { 0x00, 0x00, 0x00 });
                this.totalPointDraw = 0;
            }
            else if (_hitScreenForm != null)
            {
                _hitScreenForm.DeleteAllPoint();
            }
        }

        public void RemoveLightPoint(int count = 1)
        {
            int pointsPerLine = SmartSettingConstValue.Instance.NextStepParamInstance.ChipNumPerColor * 16;

            ChipBaseProp chipProp = NormalSingleton<ChipManager>.Instance.GetChipBaseProp(SmartSettingConstValue.Instance.NextStepParamInstance.ChipType);
            if (chipProp != null && ((chipProp.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb) ||
                (chipProp.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615)))
            {
                // The counter is only lowered while it is above zero. The new total is then sent
                // without the line-boundary adjustment, e.g. 32 points with 32 per line sends {1,
                // 0, 0}.
                if (this.totalPointDraw > 0)
                {
                    this.totalPointDraw -= count;
                }

                int totalPoint = this.totalPointDraw;
                byte lineNum = (byte)(totalPoint / pointsPerLine);
                uint offsetBytes = (uint)(totalPoint % pointsPerLine);
                SendScanBoardParameters.Instance.Param.SendSmartDrawPoint(new byte[] { lineNum, (byte)offsetBytes, (byte)(offsetBytes >> 8) });
            }
            else if (_hitScreenForm != null)
            {
                // The form path deletes one point for each count; a count of zero or less deletes
                // nothing.
                if (count > 0)
                {
                    for (int index = 0; index < count; index++)
                    {
                        _hitScreenForm.DeletePoint();
                    }
                }
            }
        }

        public PackageResult SetControlSmartMode(ControlWorkMode mode, List<AbstractEquipment> listEquip = null)
        {
            return PackageResult.Sucess;
        }

        /// <summary>
        /// Has an empty body, so calling it changes nothing.
        /// </summary>
        public void RememberTotalPointBeforeCutMode()
        {
        }

        /// <summary>
        /// Reports only the form-path flag; a scan-board display leaves it unchanged.
        /// </summary>
        public bool IsHitScreenDisplay()
        {
            return this._isScreenForm;
        }
    }
}
