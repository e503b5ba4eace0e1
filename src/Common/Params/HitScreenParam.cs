/*
 * Sizes and colours of the hit screen's back zone and of the mid zone centred in it.
 */
using System.Drawing;

namespace Common.Params
{
    public class HitScreenParam
    {
        public int BackWidth;
        public int BackHeight;
        public int MidWidth;
        public int MidHeight;
        public Color BackColor;
        public Color MidColor;
    }
}
