/*
 * Runs the hit-screen flow end to end with the operator that ContrllerParamOperCommon hands out
 * for a CX-only connection. First it shows the DVI window, changes its lit points and closes it
 * when Enter is pressed. Then it marks a chip type and the card as CBB-capable, runs two steps
 * again and prints the registers and the draw-point command recorded in SendScanBoardParameters.
 * The connection mode, chip table, step parameters and receiver-card data are process-wide
 * singletons, so each is set before the call that reads it.
 */
using Common.Params;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Enum;
using ControllerParamOperate;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipManager;
using ScanBoardAccessor;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Singleton;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Example
{
    class Program
    {
        static void Main()
        {
            // The tests show the operator type following this mode, with OnlyCx giving
            // CXControllerOperate.
            NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.OnlyCx;
            IControllerParamCommand oper = ContrllerParamOperCommon.Instance.ControllerParamOper;
            // BlankScreen centres the mid zone with integer division, so it starts at ((320 − 64)
            // / 2, (240 − 32) / 2) = (128, 104).
            HitScreenParam hitScreenParam = new HitScreenParam { BackWidth = 320, BackHeight = 240, MidWidth = 64, MidHeight = 32, BackColor = Color.Blue, MidColor = Color.Red };

            // DVI output: a full-screen window with the back zone, the mid zone and the lit points.
            oper.SetDVIHitScreenDisplay(AutoSetStepType.DrawHitPoint, hitScreenParam);
            // In the tests DrawHitPoint starts with one lit point, so after adding three and
            // removing one, three stay lit if the grid has room for them.
            oper.AddLightPoint(3);
            oper.RemoveLightPoint();
            Console.WriteLine(oper.GetType().Name + ": hit screen on the DVI output: " + oper.IsHitScreenDisplay() + " after DrawHitPoint, AddLightPoint(3) and RemoveLightPoint(). Press Enter to close it.");
            // Console.ReadLine blocks, so it runs on a pool thread while this thread pumps window
            // messages; without the pump the window would neither paint nor respond.
            Task<string> enter = Task.Run(() => Console.ReadLine());
            while (!enter.IsCompleted)
            {
                Application.DoEvents();
                // The short sleep keeps the polling loop from spinning between message pumps.
                Thread.Sleep(50);
            }
            // The tests show exit disposing the window, after which IsHitScreenDisplay reports
            // false.
            oper.ExitDVIHitScreenDisplay(AutoSetStepType.DrawHitPoint);
            Console.WriteLine("Closed, hit screen on the DVI output: " + oper.IsHitScreenDisplay());

            // Scan board: a CBB chip on a card that supports it draws the patterns itself.
            NormalSingleton<ChipManager>.Instance.ChipBaseProps["CBB-CHIP"] = new ChipBaseProp { SupportCbb = true };
            // The tests take the scan board path only when the chip's CBB flag and this card flag
            // are both set, and show the DVI window otherwise.
            ConstFunctionList.Instance.IsSupportScanCbb = true;
            NextStepParam nextStepParam = SmartSettingConstValue.Instance.NextStepParamInstance;
            nextStepParam.ChipType = "CBB-CHIP";
            nextStepParam.ModuleGroup = 2;
            nextStepParam.ChipNumPerColor = 4;
            ReceiverCardConstData constData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            constData.CapabilityParam.PointCountPerDriver = 512;
            // ScanType has no named members, so the value 16 is given by a cast.
            constData.CabinetConstructionInfo.ModuleInfos.Add(new ModuleInfo { ScanType = (ScanType)16, DataRGBCode = 6, ParallelMode = 1 });

            // On the scan board path this step writes registers instead of opening a window, and
            // each address is printed with its bytes.
            oper.SetDVIHitScreenDisplay(AutoSetStepType.HitJudgeColor, hitScreenParam);
            Console.WriteLine("HitJudgeColor, scan board registers:");
            foreach (KeyValuePair<uint, byte[]> register in SendScanBoardParameters.Instance.Registers)
            {
                Console.WriteLine("  0x" + register.Key.ToString("X8") + ": " + BitConverter.ToString(register.Value));
            }
            oper.SetDVIHitScreenDisplay(AutoSetStepType.DrawHitPoint, hitScreenParam);
            // The indexer throws KeyNotFoundException if no register was written at this address;
            // the tests expect DrawHitPoint to write it.
            Console.WriteLine("DrawHitPoint, register 0x02000104: " + BitConverter.ToString(SendScanBoardParameters.Instance.Registers[0x02000104u]));
            oper.AddLightPoint(70);
            // The command's three bytes follow the running lit-point count, as traced in
            // ScanBoardPointsSendLineAndOffset.
            Console.WriteLine("AddLightPoint(70), draw-point command: " + BitConverter.ToString(SendScanBoardParameters.Instance.DrawPoint));
        }
    }
}
