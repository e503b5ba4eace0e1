// Stand-in for the scan board (receiving card), a device: it keeps what the controller writes to it.
using System.Collections.Generic;

namespace ScanBoardAccessor
{
    public class SendScanBoardParameters
    {
        public static readonly SendScanBoardParameters Instance = new SendScanBoardParameters();
        public Dictionary<uint, byte[]> Registers = new Dictionary<uint, byte[]>();
        public byte[] DrawPoint;

        public SendScanBoardParameters Param
        {
            get { return this; }
        }

        public void SendSmartColorEn(byte[] data, uint address)
        {
            Registers[address] = data;
        }

        public void SendSmartDrawPoint(byte[] data)
        {
            DrawPoint = data;
        }
    }
}
