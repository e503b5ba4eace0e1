/*
 * Exercises the operator that ContrllerParamOperCommon hands out for each connection mode. The DVI
 * window is checked by reading its pixels, and the scan board path by the registers and draw-point
 * bytes recorded in SendScanBoardParameters. Everything these tests touch lives in process-wide
 * singletons, so the constructor, which xUnit runs before every test, resets the chip table, the
 * card flags, the step parameters, the receiver-card data and the recorded registers. Helpers pick
 * an operator, reach its window and read single pixels, and each test compares against fixed
 * colours or bytes.
 */
using Common.Controls;
using Common.Params;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Enum;
using ControllerParamOperate;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.RegValue;
using ScanBoardAccessor;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Singleton;
using System;
using System.Drawing;
using Xunit;

namespace MCTRL600Logic.Tests
{
    public class ControllerParamOperateTests
    {
        /// <summary>
        /// Back 40×20 and mid 4×2 put the mid zone at x 18–21 and y 9–10, and every pixel check
        /// below depends on these numbers.
        /// </summary>
        static readonly HitScreenParam Zones = new HitScreenParam { BackWidth = 40, BackHeight = 20, MidWidth = 4, MidHeight = 2, BackColor = Color.Blue, MidColor = Color.Red };
        /// <summary>
        /// This is the shared singleton, so writes made inside the operator show up here.
        /// </summary>
        readonly SendScanBoardParameters scanBoard = SendScanBoardParameters.Instance;

        public ControllerParamOperateTests()
        {
            // The indexer overwrites an existing entry, so building this class once per test never
            // fails on a duplicate key.
            NormalSingleton<ChipManager>.Instance.ChipBaseProps["CBB"] = new ChipBaseProp { SupportCbb = true };
            NormalSingleton<ChipManager>.Instance.ChipBaseProps["P615"] = new ChipBaseProp { SupportP615 = true };
            // With both card flags off and ChipType null, the DVI window is used unless a test
            // turns a flag on.
            ConstFunctionList.Instance.IsSupportScanCbb = false;
            ConstFunctionList.Instance.IsSupportScanP615 = false;
            NextStepParam nextStepParam = SmartSettingConstValue.Instance.NextStepParamInstance;
            nextStepParam.ChipType = null;
            nextStepParam.ModuleGroup = 3;
            nextStepParam.ChipNumPerColor = 20;
            ReceiverCardConstData constData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            constData.CapabilityParam.PointCountPerDriver = 0x0210;
            constData.CapabilityParam.DataRGBCode = 0x24;
            // Cleared before adding, because Add appends and a later test would otherwise see a
            // second module.
            constData.CabinetConstructionInfo.ModuleInfos.Clear();
            constData.CabinetConstructionInfo.ModuleInfos.Add(new ModuleInfo { ScanType = (ScanType)16, DataRGBCode = 6, ParallelMode = 2 });
            // Each test starts with no recorded writes, so Registers holds only what that test
            // triggers.
            scanBoard.Registers.Clear();
        }

        /// <summary>
        /// The mode is set before SetCommand, which picks the operator from it, and the chosen
        /// instance is then read back.
        /// </summary>
        static IControllerParamCommand Operator(EquipmentConnectionMode mode = EquipmentConnectionMode.OnlyCx)
        {
            NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode = mode;
            ContrllerParamOperCommon.Instance.SetCommand();
            return ContrllerParamOperCommon.Instance.ControllerParamOper;
        }

        /// <summary>
        /// Reaches the window field through CXControllerOperate; the MX and Mars operators derive
        /// from it, so the cast holds for every mode used here.
        /// </summary>
        static BlankScreen Window(IControllerParamCommand oper)
        {
            return ((CXControllerOperate)oper)._hitScreenForm;
        }

        /// <summary>
        /// Column and row are pixel offsets from the mid zone's corner at (18, 9), so the checks
        /// rely on one-pixel cells, which fits a four-column, two-row grid over the 4×2 zone.
        /// </summary>
        static bool Lit(IControllerParamCommand oper, int column, int row)
        {
            return Pixel(Window(oper), 18 + column, 9 + row) == Color.White.ToArgb();
        }

        /// <summary>
        /// With no border, the bitmap from DrawToBitmap lines up with client coordinates; it is
        /// disposed after one pixel is read.
        /// </summary>
        static int Pixel(BlankScreen window, int x, int y)
        {
            using (Bitmap bitmap = new Bitmap(window.Width, window.Height))
            {
                window.DrawToBitmap(bitmap, new Rectangle(0, 0, window.Width, window.Height));
                return bitmap.GetPixel(x, y).ToArgb();
            }
        }

        /// <summary>
        /// Opens the window with a CX operator and then switches mode: the new operator must take
        /// over the same window, keep its lit point and dispose that window on exit.
        /// </summary>
        [Theory]
        [InlineData(EquipmentConnectionMode.OnlyCx, typeof(CXControllerOperate))]
        [InlineData(EquipmentConnectionMode.CxAndVxcelis, typeof(CXControllerOperate))]
        [InlineData(EquipmentConnectionMode.Mx, typeof(MXControllerOperate))]
        [InlineData(EquipmentConnectionMode.Mars, typeof(MarsControllerOperate))]
        public void SetCommandPicksOperatorAndHandsOnTheWindow(EquipmentConnectionMode mode, Type operatorType)
        {
            IControllerParamCommand before = Operator();
            before.SetDVIHitScreenDisplay(AutoSetStepType.DrawHitPoint, Zones);
            BlankScreen window = Window(before);

            IControllerParamCommand after = Operator(mode);
            Assert.Equal(operatorType, after.GetType());
            after.AddLightPoint();
            // DrawHitPoint starts with point 0 lit, so the single added point is column 1 of row
            // 0.
            Assert.True(Lit(after, 1, 0));
            after.ExitDVIHitScreenDisplay(AutoSetStepType.DrawHitPoint);
            Assert.True(window.IsDisposed);
        }

        /// <summary>
        /// Each listed DVI step must show the zones at the screen origin, on top, and close them on
        /// exit.
        /// </summary>
        [Theory]
        [InlineData(AutoSetStepType.HitJudgeColor)]
        [InlineData(AutoSetStepType.HitJudgeConsistFirst)]
        [InlineData(AutoSetStepType.HitJudgeConsistSecond)]
        [InlineData(AutoSetStepType.BrightnessAdjust)]
        public void DviStepShowsZonesUntilExit(AutoSetStepType step)
        {
            IControllerParamCommand oper = Operator();
            Assert.True(oper.SetDVIHitScreenDisplay(step, Zones));
            BlankScreen window = Window(oper);
            // The window must be visible, topmost and at the screen origin.
            Assert.True(window.Visible && window.TopMost && window.Left == 0 && window.Top == 0);
            Assert.Equal(new Size(40, 20), window.ClientSize);
            // Pixel 17 is just left of the mid zone; columns 18 and 21 and rows 9 and 10 are its
            // edges, so (22, 11) is back colour again.
            Assert.Equal(Color.Blue.ToArgb(), Pixel(window, 17, 9));
            Assert.Equal(Color.Red.ToArgb(), Pixel(window, 18, 9));
            Assert.Equal(Color.Red.ToArgb(), Pixel(window, 21, 10));
            Assert.Equal(Color.Blue.ToArgb(), Pixel(window, 22, 11));
            Assert.True(oper.IsHitScreenDisplay());

            // Exit must dispose the window and clear the display flag.
            Assert.True(oper.ExitDVIHitScreenDisplay(step));
            Assert.True(window.IsDisposed);
            Assert.False(oper.IsHitScreenDisplay());
        }

        /// <summary>
        /// A null parameter must be refused on both paths, with no window and no register written.
        /// </summary>
        [Fact]
        public void NullHitScreenParamShowsNothing()
        {
            IControllerParamCommand oper = Operator();
            Assert.False(oper.SetDVIHitScreenDisplay(AutoSetStepType.HitJudgeColor, null));
            Assert.False(oper.SetCbbHitScreenDisplay(AutoSetStepType.HitJudgeColor, null));
            Assert.False(oper.IsHitScreenDisplay());
            Assert.Empty(scanBoard.Registers);
        }

        /// <summary>
        /// Points fill a row of four from left to right, then wrap to the next row, and removal
        /// takes the most recent point first.
        /// </summary>
        [Fact]
        public void DviPointsLightRowByRowAndUnlightFromTheLast()
        {
            IControllerParamCommand oper = Operator();
            oper.SetDVIHitScreenDisplay(AutoSetStepType.DrawHitPoint, Zones);
            // Exactly one point is lit right after DrawHitPoint.
            Assert.True(Lit(oper, 0, 0) && !Lit(oper, 1, 0));

            oper.AddLightPoint(4);
            // 1 + 4 = 5 points: all four in row 0 and the first in row 1.
            Assert.True(Lit(oper, 3, 0) && Lit(oper, 0, 1) && !Lit(oper, 1, 1));
            oper.RemoveLightPoint();
            // Back to 4 points: row 0 full and row 1 empty.
            Assert.True(Lit(oper, 3, 0) && !Lit(oper, 0, 1));
            oper.ClearAllLightPoint();
            Assert.False(Lit(oper, 0, 0));
            oper.ExitDVIHitScreenDisplay(AutoSetStepType.DrawHitPoint);
        }

        /// <summary>
        /// The scan board must be used only when the chip's flag and the card's flag name the same
        /// feature (CBB with CBB, P615 with P615); a mismatch falls back to the DVI window.
        /// </summary>
        [Theory]
        [InlineData("CBB", true, false, true)]
        [InlineData("P615", false, true, true)]
        [InlineData("CBB", false, true, false)]
        [InlineData("P615", true, false, false)]
        public void ScanBoardDrawsOnlyForAChipAndCardThatSupportIt(string chipType, bool cardCbb, bool cardP615, bool scanBoardPath)
        {
            SmartSettingConstValue.Instance.NextStepParamInstance.ChipType = chipType;
            ConstFunctionList.Instance.IsSupportScanCbb = cardCbb;
            ConstFunctionList.Instance.IsSupportScanP615 = cardP615;
            IControllerParamCommand oper = Operator();
            oper.SetDVIHitScreenDisplay(AutoSetStepType.HitJudgeColor, Zones);
            // On the scan board path this register is written and no window shows; on the DVI path
            // it is the other way round.
            Assert.Equal(scanBoardPath, scanBoard.Registers.ContainsKey(0x02000104u));
            Assert.Equal(!scanBoardPath, oper.IsHitScreenDisplay());
            oper.ExitDVIHitScreenDisplay(AutoSetStepType.HitJudgeColor);
        }

        /// <summary>
        /// Clears Registers first, so the count covers only this step's writes. The arguments
        /// alternate between an address and its expected hex string, and any extra register makes
        /// the count fail.
        /// </summary>
        void ExpectRegisters(IControllerParamCommand oper, AutoSetStepType step, params object[] addressesAndBytes)
        {
            scanBoard.Registers.Clear();
            oper.SetDVIHitScreenDisplay(step, Zones);
            Assert.Equal(addressesAndBytes.Length / 2, scanBoard.Registers.Count);
            for (int index = 0; index < addressesAndBytes.Length; index += 2)
            {
                // BitConverter.ToString gives dash-separated upper-case hex, in the same form as
                // the expected strings.
                Assert.Equal(addressesAndBytes[index + 1], BitConverter.ToString(scanBoard.Registers[(uint)addressesAndBytes[index]]));
            }
        }

        /// <summary>
        /// Each step must write a fixed set of registers for a CBB chip on a CBB card; DrawHitPoint
        /// must also send an all-zero draw-point command and show no window.
        /// </summary>
        [Fact]
        public void ScanBoardStepsWriteTheirRegisters()
        {
            SmartSettingConstValue.Instance.NextStepParamInstance.ChipType = "CBB";
            ConstFunctionList.Instance.IsSupportScanCbb = true;
            IControllerParamCommand oper = Operator();
            ExpectRegisters(oper, AutoSetStepType.HitJudgeColor, 0x02000104u, "21", 0x02000188u, "0A-0F-10-02-02");
            ExpectRegisters(oper, AutoSetStepType.HitJudgeConsistFirst, 0x02000104u, "21", 0x02000188u, "0A-0F-10-02-02");
            // This step writes four other addresses and neither of the two that the other steps
            // use.
            ExpectRegisters(oper, AutoSetStepType.HitJudgeConsistSecond, 0x0200087Eu, "E4", 0x020008AEu, "E4", 0x020008B8u, "06", 0x020008B9u, "02");
            ExpectRegisters(oper, AutoSetStepType.HitJudgeConsistThird, 0x02000104u, "71", 0x02000188u, "0A-00-10-02-02");
            ExpectRegisters(oper, AutoSetStepType.BrightnessAdjust, 0x02000104u, "71", 0x02000188u, "0A-0F-10-02-02");
            ExpectRegisters(oper, AutoSetStepType.DrawHitPoint, 0x02000104u, "71");
            Assert.Equal("00-00-00", BitConverter.ToString(scanBoard.DrawPoint));
            Assert.False(oper.IsHitScreenDisplay());
        }

        /// <summary>
        /// Compares the last draw-point command sent, as dash-separated hex.
        /// </summary>
        void ExpectDrawPoint(string command)
        {
            Assert.Equal(command, BitConverter.ToString(scanBoard.DrawPoint));
        }

        /// <summary>
        /// The expected commands fit a line byte followed by a little-endian 16-bit offset, with
        /// 320 points per line and offsets counted from 1. So 5 gives 00-05-00, 320 gives 00-40-01
        /// (offset 0x0140), 660 gives 02-14-00 (2 × 320 + 20) and 658 gives 02-12-00.
        /// </summary>
        [Fact]
        public void ScanBoardPointsSendLineAndOffset()
        {
            SmartSettingConstValue.Instance.NextStepParamInstance.ChipType = "P615";
            ConstFunctionList.Instance.IsSupportScanP615 = true;
            IControllerParamCommand oper = Operator();
            oper.SetDVIHitScreenDisplay(AutoSetStepType.DrawHitPoint, Zones);

            oper.AddLightPoint(5);
            ExpectDrawPoint("00-05-00");
            oper.AddLightPoint(315);
            ExpectDrawPoint("00-40-01");
            oper.AddLightPoint(340);
            ExpectDrawPoint("02-14-00");
            oper.RemoveLightPoint(2);
            ExpectDrawPoint("02-12-00");
            // Clearing and then removing at zero both send zero, so the count never goes below
            // zero.
            oper.ClearAllLightPoint();
            ExpectDrawPoint("00-00-00");
            oper.RemoveLightPoint();
            ExpectDrawPoint("00-00-00");
            oper.AddLightPoint();
            ExpectDrawPoint("00-01-00");
            // Exit resets the count, yet a later AddLightPoint still sends a command, here for one
            // point.
            Assert.True(oper.ExitDVIHitScreenDisplay(AutoSetStepType.DrawHitPoint));
            ExpectDrawPoint("00-00-00");
            oper.AddLightPoint();
            ExpectDrawPoint("00-01-00");
        }

        /// <summary>
        /// Every case here yields 1024 bytes, with 8 bytes per group holding Red, Green, Blue and
        /// VRed as little-endian ushorts. A null array, an empty array or a null entry leaves
        /// zeros, so the second group's 0x0102 appears as 02 01 at offset 8.
        /// </summary>
        [Fact]
        public void ChipRegValuesToBytesPacksGroupsLittleEndian()
        {
            Assert.Equal(new byte[1024], CXControllerOperate.ChipRegValuesToBytes(null));
            Assert.Equal(new byte[1024], CXControllerOperate.ChipRegValuesToBytes(new RegValueGroup[0]));
            byte[] bytes = CXControllerOperate.ChipRegValuesToBytes(new RegValueGroup[] { null, new RegValueGroup { Red = 0x0102, Green = 0x0304, Blue = 0x0506, VRed = 0x0708 } });
            Assert.Equal(1024, bytes.Length);
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 2, 1, 4, 3, 6, 5, 8, 7, 0 }, new ArraySegment<byte>(bytes, 0, 17));
        }
    }
}
