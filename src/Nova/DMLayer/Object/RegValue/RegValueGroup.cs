/*
 * Four 16-bit register values per chip group: red, green, blue and VRed.
 */
namespace Nova.DMLayer.Object.RegValue
{
    public class RegValueGroup
    {
        public ushort Red;
        public ushort Green;
        public ushort Blue;
        public ushort VRed;
    }
}
