/*
 * Borderless WinForms window that paints a back colour, a centred mid zone and white lit cells
 * inside that zone. SetDVIZoneInfo sizes the window and places the zone, and GridSegmentation
 * splits the zone into rows and columns. The point methods move a lit count that OnPaint turns
 * into cells filled row by row, and every setter invalidates so the next paint shows the change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Common.Controls
{
    public class BlankScreen : Form
    {
        Rectangle _midZone;
        Color _midColor;
        int _rowCount = 0;
        int _columnCount = 0;
        int _lightPointCount = 0;

        public BlankScreen()
        {
            // With no border, window and client coordinates match and the back zone fills the
            // window.
            this.FormBorderStyle = FormBorderStyle.None;
            // Manual placement keeps a Location set by the caller.
            this.StartPosition = FormStartPosition.Manual;
        }

        public void SetDVIZoneInfo(int backWidth, int backHeight, int midWidth, int midHeight, Color backColor, Color midColor)
        {
            this.ClientSize = new Size(backWidth, backHeight);
            this.BackColor = backColor;
            _midColor = midColor;
            // Integer division centres the zone, so back 40×20 with mid 4×2 gives (18, 9); an odd
            // gap rounds down.
            _midZone = new Rectangle((backWidth - midWidth) / 2, (backHeight - midHeight) / 2, midWidth, midHeight);
            this.Invalidate();
        }

        public void GridSegmentation(int rowCount, int columnCount)
        {
            _rowCount = rowCount;
            _columnCount = columnCount;
            this.Invalidate();
        }

        public void AddLightPoint(int count = 1)
        {
            // Capped at rows × columns, so the count stays zero until a grid is set; with a 4×2
            // grid, 1 lit and count 10, the result is min(11, 8) = 8.
            _lightPointCount = Math.Min(_lightPointCount + count, _rowCount * _columnCount);
            this.Invalidate();
        }

        public void DeletePoint()
        {
            // Takes one point away and stops at zero.
            _lightPointCount = Math.Max(_lightPointCount - 1, 0);
            this.Invalidate();
        }

        public void DeleteAllPoint()
        {
            _lightPointCount = 0;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (SolidBrush midBrush = new SolidBrush(_midColor))
            {
                e.Graphics.FillRectangle(midBrush, _midZone);
            }

            // Zero columns give an infinite width, but the count is then zero, so the loop and its
            // index % _columnCount never run.
            float cellWidth = (float)_midZone.Width / _columnCount;
            float cellHeight = (float)_midZone.Height / _rowCount;
            for (int index = 0; index < _lightPointCount; index++)
            {
                // Filled in row-major order, so with 4 columns index 5 lands in column 1, row 1.
                e.Graphics.FillRectangle(Brushes.White, _midZone.X + (index % _columnCount) * cellWidth, _midZone.Y + (index / _columnCount) * cellHeight, cellWidth, cellHeight);
            }
        }
    }
}
