/*
 * TabControl that paints itself flat. OnPaint fills the background and raises OnDrawItem for every
 * tab with bounds from RectanguloDesenhoAba, leaving the tab drawing to DrawItem handlers. Every
 * TabPage added gets a Paint handler that draws a one-pixel frame whose top edge stays open under
 * the selected tab. Changing the selection repaints both, so the gap follows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

namespace GestorMedidasCoaccao
{
    public class SeparadoresPlanos : TabControl
    {
        public SeparadoresPlanos()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.ControlAdded += delegate(object s, ControlEventArgs ev)
            {
                if (ev.Control is TabPage)
                {
                    TabPage pag = ev.Control as TabPage;
                    pag.Paint += delegate(object o, PaintEventArgs e)
                                     {
                                         DesenharMolduraPagina((TabPage)o, e.Graphics);
                                     };
                }
            };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (SolidBrush br = new SolidBrush(SystemColors.Control))
            {
                g.FillRectangle(br, this.ClientRectangle);
            }
            for (int i = 0; i < TabPages.Count; i++)
            {
                this.OnDrawItem(new DrawItemEventArgs(g, this.Font, RectanguloDesenhoAba(i), i, (i == SelectedIndex) ? DrawItemState.Selected : DrawItemState.None));
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            this.Invalidate();
            if (SelectedTab != null)
            {
                SelectedTab.Invalidate();
            }
        }

        /// <summary>
        /// For a single row of top tabs, the first tab is widened left to the page's left edge and
        /// every tab is stretched down to the page's top, so tab and page meet without a gap.
        /// </summary>
        public Rectangle RectanguloDesenhoAba(int indice)
        {
            Rectangle r = GetTabRect(indice);
            if (TabPages.Count > 0 && !Multiline && Alignment == TabAlignment.Top && SelectedTab != null)
            {
                if (indice == 0)
                {
                    r.X = SelectedTab.Left;
                    r.Width = GetTabRect(indice).Right - r.X;
                }
                r.Height = SelectedTab.Top - r.Y;
            }
            return r;
        }

        private void DesenharMolduraPagina(TabPage pagina, Graphics g)
        {
            int largura = pagina.ClientSize.Width;
            int altura = pagina.ClientSize.Height;
            int inicioAba = 0;
            // For a page that is not selected, inicioAba of 0 and fimAba of -1 make the top edge
            // one full line. For the selected page they hold the tab's left and right in page
            // coordinates: with the page at Left 4 and the tab spanning 4 to 80, inicioAba is 0
            // and fimAba is 76, so only the part from 76 to the right end is drawn.
            int fimAba = -1;
            if (SelectedTab == pagina && SelectedIndex >= 0)
            {
                Rectangle r = RectanguloDesenhoAba(SelectedIndex);
                inicioAba = r.X - pagina.Left;
                fimAba = r.Right - pagina.Left;
            }
            using (Pen pen = new Pen(SystemColors.ControlDark, 1))
            {
                g.DrawLine(pen, 0, 0, 0, altura - 1);
                g.DrawLine(pen, largura - 1, 0, largura - 1, altura - 1);
                g.DrawLine(pen, 0, altura - 1, largura - 1, altura - 1);
                if (inicioAba > 0)
                {
                    g.DrawLine(pen, 0, 0, inicioAba, 0);
                }
                if (fimAba <= largura - 1)
                {
                    g.DrawLine(pen, fimAba, 0, largura - 1, 0);
                }
            }
        }
    }
}
