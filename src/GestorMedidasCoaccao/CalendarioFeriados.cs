/*
 * MonthCalendar that lays a white Label showing the month name over the native title and keeps it
 * in step with the selection. WndProc drops left presses and mouse moves over the title area, and
 * calls OnPaint after each native paint. OnPaint fills bands above and below the calendar in the
 * control colour. On its first run, ObterZonaTitulo finds the title area by hit-testing and places
 * the label over it.
 */
using System.Windows.Forms;
using System.Drawing;

namespace GestorMedidasCoaccao
{
    // Calendário com legenda do mês.
    public class CalendarioFeriados : MonthCalendar
    {
        Label legendaMes;
        static string[] MesesExtenso = new string[] { "Janeiro","Fevereiro","Março","Abril","Maio","Junho","Julho","Agosto","Setembro","Outubro","Novembro","Dezembro" };
        /// <summary>
        /// Zero-based month shown by the label, starting at the month the calendar opens on.
        /// </summary>
        int mesActual;
        bool zonaTituloCalculada;

        public CalendarioFeriados()
        {
            mesActual = SelectionStart.Month - 1;
            legendaMes = new Label();

            legendaMes.BackColor = Color.White;
            legendaMes.Name = "legendaMes";
            legendaMes.TabIndex = 5;
            legendaMes.Text = MesesExtenso[mesActual];
            legendaMes.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(legendaMes);
        }

        protected override void OnDateChanged(DateRangeEventArgs drevent)
        {
            // Selecting a day in March gives index 2, so the label reads "Março".
            int mesSeleccionado = drevent.Start.Month - 1;
            if (mesSeleccionado != mesActual)
            {
                legendaMes.Text = MesesExtenso[mesSeleccionado];
                mesActual = mesSeleccionado;
            }
            base.OnDateChanged(drevent);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WinApi.Message.WM_PAINT)
            {
                base.WndProc(ref m);
                using (Graphics grafico = Graphics.FromHwnd(this.Handle))
                {
                    OnPaint(new PaintEventArgs(grafico, new Rectangle(0, 0, this.Width, this.Height)));
                }
            }
            else if (m.Msg == WinApi.Message.WM_LBUTTONDOWN || m.Msg == WinApi.Message.WM_MOUSEMOVE)
            {
                // Hit-tests the cursor's current position; dropping the message over the title
                // keeps the native title from reacting beneath the label.
                MonthCalendar.HitTestInfo info = this.HitTest(this.PointToClient(Cursor.Position));
                if (info.HitArea == MonthCalendar.HitArea.TitleBackground)
                {
                    return;
                }
                base.WndProc(ref m);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            int topY = 0;
            // The first pixel down the column at x 30 that hits anything gives the band height,
            // minus 4, which is filled at the top and again at the bottom.
            for (int i = 0; i < this.Height; i++)
            {
                MonthCalendar.HitTestInfo hti = this.HitTest(30, i);
                if (hti.HitArea != MonthCalendar.HitArea.Nowhere)
                {
                    topY = i - 4;
                    break;
                }
            }

            using (Brush br = new SolidBrush(SystemColors.Control))
            {
                e.Graphics.FillRectangle(br, 0, 0, this.Width, topY);
                e.Graphics.FillRectangle(br, 0, Height - topY, Width, topY);
            }

            ObterZonaTitulo();
        }

        /// <summary>
        /// The first row whose middle pixel is TitleBackground sets the top, with r.Y of 0 meaning
        /// not found yet; the first row after it that is not sets the height. The flag is never
        /// reset, so later resizes do not move the label.
        /// </summary>
        private void ObterZonaTitulo()
        {
            if (zonaTituloCalculada)
            {
                return;
            }
            Rectangle r = new Rectangle(30, 0, Width - 60, 0);
            int meio = Width / 2;
            for (int i = 0; i < Height; i++)
            {
                if (r.Y == 0)
                {
                    if (HitTest(meio, i).HitArea == MonthCalendar.HitArea.TitleBackground)
                    {
                        r.Y = i;
                    }
                }
                else if (HitTest(meio, i).HitArea != MonthCalendar.HitArea.TitleBackground)
                {
                    r.Height = i - r.Y;
                    break;
                }
            }
            legendaMes.Location = r.Location;
            legendaMes.Size = r.Size;
            legendaMes.Refresh();
            zonaTituloCalculada = true;
        }
    }
}
