/*
 * Button whose right-hand strip opens a drop-down menu. A left press within the last SplitWidth
 * pixels shows Menu just below the button and skips the base handler, while presses elsewhere act
 * as on a plain button. When a menu is attached, OnPaint adds an arrow and a dotted divider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace GestorMedidasCoaccao
{
    // Botão com menu tipo "seta" no lado direito.
    public class BotaoMenu : Button
    {
        [DefaultValue(null), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ContextMenuStrip Menu { get; set; }

        [DefaultValue(20), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int SplitWidth { get; set; }

        public BotaoMenu()
        {
            SplitWidth = 20;
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // With the default of 20 on a 100-pixel-wide button, presses at x 80 to 99 open the
            // menu.
            Rectangle splitRect = new Rectangle(this.Width - SplitWidth, 0, SplitWidth, this.Height);
            if (Menu != null && mevent.Button == MouseButtons.Left && splitRect.Contains(mevent.Location))
            {
                Menu.Show(this, 0, this.Height);
                return;
            }
            base.OnMouseDown(mevent);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (Menu != null && SplitWidth > 0)
            {
                // seta á direita
                int cx = this.ClientRectangle.Width - 14;
                int cy = this.ClientRectangle.Height / 2 - 1;
                Brush brush = Enabled ? SystemBrushes.ControlText : SystemBrushes.ButtonShadow;
                // The arrow is a 7-by-4 triangle fixed 14 pixels from the right edge whatever
                // SplitWidth is, drawn in the shadow colour when disabled.
                Point[] pts = new Point[] { new Point(cx, cy), new Point(cx + 7, cy), new Point(cx + 3, cy + 4) };
                pevent.Graphics.FillPolygon(brush, pts);

                // divisória
                int xline = this.ClientRectangle.Width - SplitWidth;
                // The divider runs from 4 pixels above to 8 pixels below the arrow's top row.
                using (Pen pen = new Pen(Brushes.DarkGray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
                {
                    pevent.Graphics.DrawLine(pen, xline, cy - 4, xline, cy + 8);
                }
            }
        }
    }
}
