/*
 * Prints the rows of a DataGridView as a bordered table on landscape pages with 50-unit margins.
 * The first page gets a centred title and an optional subtitle. Every page gets column headers,
 * and the last row is followed by an optional footer, with page numbers added where the paging
 * allows. The caller builds it with the grid and texts and calls PrintForm. BeginPrint resets the
 * shared paging state, then PrintPage runs once per page: it computes column positions on its
 * first call and resumes from iRow on later calls until no rows remain.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

internal class ClsPrint
{
    /// <summary>
    /// Left edge and width of each printed column, in grid column order, filled on the first page
    /// and indexed by column position in every later draw.
    /// </summary>
    private ArrayList arrColumnLefts = new ArrayList();
    private ArrayList arrColumnWidths = new ArrayList();
    private int iCellHeight = 0;
    private int iTotalWidth = 0;
    /// <summary>
    /// Index of the next grid row to print; it carries over between PrintPage calls so each page
    /// resumes where the previous one stopped.
    /// </summary>
    private int iRow = 0;
    private int page = 0;
    /// <summary>
    /// bFirstPage stays true until the first page break, so the column layout and title happen only
    /// then; bNewPage asks for column headers before the next row drawn.
    /// </summary>
    private bool bFirstPage = false;
    private bool bNewPage = false;
    private int iHeaderHeight = 0;
    private PrintDocument _printDocument = new PrintDocument();
    private StringFormat strFormat;
    private DataGridView gw = new DataGridView();
    private Font tituloFont = new Font("Arial", 20, FontStyle.Bold, GraphicsUnit.Pixel);
    private Font subTituloFont = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
    private Font celulaFont = new Font("Arial", 11, FontStyle.Regular, GraphicsUnit.Pixel);
    private string _titulo;
    private string _subtitulo;
    private string _rodape;

    /// <summary>
    /// Subtitle and footer default to empty, which PrintHeader and PrintPage treat as nothing to
    /// draw.
    /// </summary>
    public ClsPrint(DataGridView gridview, string titulo, string subtitulo = "", string rodape = "")
    {
        _printDocument.DefaultPageSettings.Margins = new Margins(50, 50, 50, 50);
        _printDocument.DefaultPageSettings.Landscape = true;
        _printDocument.PrintPage += _printDocument_PrintPage;
        _printDocument.BeginPrint += _printDocument_BeginPrint;
        _printDocument.DocumentName = "Listagem de Presos";
        gw = gridview;
        _titulo = titulo;
        _subtitulo = subtitulo;
        _rodape = rodape;
    }

    public void PrintForm()
    {
        var printsetup = new PrintDialog();
        printsetup.Document = _printDocument;
        printsetup.UseEXDialog = true;
        // Printing happens only when the user confirms the dialog; the chosen printer settings
        // reach PrintPage through the shared PrintDocument.
        if (DialogResult.OK == printsetup.ShowDialog())
        {
            _printDocument.Print();
        }
    }

    /// <summary>
    /// Draws the title centred with its bottom 13 units above the top margin, and the subtitle
    /// centred starting at the top margin. Returns how far the content below must move down:
    /// subtitle height plus 10, or 0 when there is no subtitle, since the title sits outside the
    /// margin area.
    /// </summary>
    private int PrintHeader(PrintPageEventArgs e)
    {
        int _retorno = 0;
        var szColumn = e.Graphics.MeasureString(_titulo, tituloFont, e.MarginBounds.Width);
        e.Graphics.DrawString(_titulo, tituloFont, Brushes.Black, (e.MarginBounds.Width / 2) - (szColumn.Width / 2) + e.MarginBounds.Left, e.MarginBounds.Top - szColumn.Height - 13);
        if (_subtitulo != "")
        {
            szColumn = e.Graphics.MeasureString(_subtitulo, subTituloFont, e.MarginBounds.Width);
            e.Graphics.DrawString(_subtitulo, subTituloFont, Brushes.Black, (e.MarginBounds.Width / 2) - (szColumn.Width / 2) + e.MarginBounds.Left, e.MarginBounds.Top);
            _retorno = 10 + (int)szColumn.Height;
        }
        return _retorno;
    }

    /// <summary>
    /// Draws a grey, outlined header cell for each column at vertical position posicao, using the
    /// layout built on the first page, and returns iHeaderHeight so the caller can advance past it.
    /// Assumes the two layout lists hold one entry per grid column.
    /// </summary>
    private int PrintColumnNames(PrintPageEventArgs e, int posicao)
    {
        int _nColumn = 0;
        foreach (DataGridViewColumn _GridCol in gw.Columns)      // Print Names of All Columns
        {
            e.Graphics.FillRectangle(Brushes.LightGray, new Rectangle((int)arrColumnLefts[_nColumn], posicao, (int)arrColumnWidths[_nColumn], iHeaderHeight));
            e.Graphics.DrawRectangle(Pens.Black, new Rectangle((int)arrColumnLefts[_nColumn], posicao, (int)arrColumnWidths[_nColumn], iHeaderHeight));
            e.Graphics.DrawString(_GridCol.HeaderText, celulaFont, Brushes.Black, new RectangleF((int)arrColumnLefts[_nColumn], posicao, (int)arrColumnWidths[_nColumn], iHeaderHeight), strFormat);
            _nColumn++;
        }
        return iHeaderHeight;
    }

    private void _printDocument_PrintPage(object sender, PrintPageEventArgs e)
    {
        int iLeftMargin = e.MarginBounds.Left;
        int iTopMargin = e.MarginBounds.Top;
        bool bMorePagesToPrint = false;

        int iTmpWidth = 0;

        // On Mono, text on a printer page in Display units is not placed where the lines are, and
        // text drawn into a rectangle does not show at all; in points scaled by 0.72 every unit
        // is still 1/100 inch. Mono keeps the same Graphics from page to page, so the scale is set
        // anew rather than added. A preview draws on a bitmap, where Display units already work.
        if (Type.GetType("Mono.Runtime") != null && !_printDocument.PrintController.IsPreview)
        {
            e.Graphics.PageUnit = GraphicsUnit.Point;
            e.Graphics.ResetTransform();
            e.Graphics.ScaleTransform(0.72f, 0.72f);
        }

        #region DefinePrintDocumentIfPageIsFirst
        if (bFirstPage)
        {
            foreach (DataGridViewColumn GridCol in gw.Columns)
            {
                // Scales the screen width to the printable width; the expression reduces to
                // GridCol.Width * MarginBounds.Width / iTotalWidth, floored. Example: a 200-pixel
                // column in a grid totalling 800, with a 1000-wide margin area, prints 250 wide.
                iTmpWidth = (int)Math.Floor((double)GridCol.Width / iTotalWidth * iTotalWidth * ((double)e.MarginBounds.Width / iTotalWidth));

                // Each column overwrites iHeaderHeight, so the value kept is the measured header
                // text height of the last column plus 20 of padding.
                iHeaderHeight = (int)e.Graphics.MeasureString(GridCol.HeaderText, GridCol.InheritedStyle.Font ?? gw.DefaultCellStyle.Font, iTmpWidth).Height + 20;

                arrColumnLefts.Add(iLeftMargin);
                arrColumnWidths.Add(iTmpWidth);
                iLeftMargin += iTmpWidth;
            }
        }
        #endregion

        #region SemResultados

        // With no rows, a single page shows the headers and one box spanning all columns with the
        // no-results text, then printing ends; the box width comes from the last column's left
        // edge plus its width.
        if (gw.Rows.Count == 0)
        {
            iTopMargin += PrintHeader(e);
            iTopMargin += PrintColumnNames(e, iTopMargin);
            var _tamanho = new Rectangle(e.MarginBounds.Left, iTopMargin, (int)arrColumnLefts[gw.Columns.Count - 1] + (int)arrColumnWidths[gw.Columns.Count - 1] - e.MarginBounds.Left, iHeaderHeight);
            e.Graphics.DrawString("Sem resultados para mostrar.",celulaFont, Brushes.Black,_tamanho,strFormat);
            e.Graphics.DrawRectangle(Pens.Black, _tamanho);
            e.HasMorePages = false;
            return;
        }

        #endregion

        while (iRow <= gw.Rows.Count - 1)
        {
            DataGridViewRow GridRow = gw.Rows[iRow];
            iCellHeight = GridRow.Height + 5;
            int iCount = 0;
            // A row that would reach the bottom margin ends this page: headers are requested for
            // the next call and clearing bFirstPage keeps the title off later pages. iRow is not
            // advanced, so that row opens the next page.
            if (iTopMargin + iCellHeight >= e.MarginBounds.Height + e.MarginBounds.Top)
            {
                bNewPage = true;
                bFirstPage = false;
                bMorePagesToPrint = true;
                break;
            }
            else
            {
                // Runs once per page before its first row, restarting at the top margin; the title
                // goes only on page one.
                if (bNewPage)
                {
                    // Draw Column Names
                    iTopMargin = e.MarginBounds.Top;
                    if (bFirstPage)
                    {
                        iTopMargin += PrintHeader(e);
                    }
                    iTopMargin += PrintColumnNames(e, iTopMargin);

                    bNewPage = false;
                }

                #region PrintRowValues
                foreach (DataGridViewCell Cel in GridRow.Cells)
                {
                    // Cells with a null Value get only their border, so the table grid stays
                    // intact.
                    if (Cel.Value != null)
                    {
                        var _valor = Cel.FormattedValue;
                        // Check box cells print as "Visto" when ticked and blank otherwise; all
                        // other cells print their formatted text, clipped with an ellipsis by
                        // strFormat.
                        string _texto = (_valor is bool) ? (((bool)_valor) ? "Visto" : "") : _valor.ToString();

                        e.Graphics.DrawString(_texto, Cel.InheritedStyle.Font,
                        Brushes.Black, new RectangleF((int)arrColumnLefts[iCount], iTopMargin, (int)arrColumnWidths[iCount], iCellHeight), strFormat);
                    }

                    e.Graphics.DrawRectangle(Pens.Black, new Rectangle((int)arrColumnLefts[iCount],
                                iTopMargin, (int)arrColumnWidths[iCount], iCellHeight));
                    iCount++;
                }
                iRow++;
                iTopMargin += iCellHeight;
                #endregion

            }

        }

        // After the last row the footer, if any, goes 20 units below the table and HasMorePages is
        // cleared so printing stops.
        if (bMorePagesToPrint)
        {
            e.HasMorePages = true;
        }
        else
        {
            if (_rodape != "")
            {
                var sz = e.Graphics.MeasureString(_rodape, subTituloFont, e.MarginBounds.Width);
                e.Graphics.DrawString(_rodape, subTituloFont, Brushes.Black, (e.MarginBounds.Width / 2) - (sz.Width / 2) + e.MarginBounds.Left, iTopMargin + 20);
            }
            e.HasMorePages = false;
        }
        // The counter advances only once a page break has cleared bFirstPage, so a job that fits
        // on one page gets no number, while a multi-page job is numbered from 1 at the bottom
        // right, just below the margin.
        if (!bFirstPage)
        {
            page++;
        }
        if (!bFirstPage)
        {
            var szPage = e.Graphics.MeasureString (page.ToString(), celulaFont);
            e.Graphics.DrawString(page.ToString(), celulaFont, Brushes.Black, e.MarginBounds.Right - szPage.Width - 5,e.MarginBounds.Bottom + 5);
        }
    }

    /// <summary>
    /// Runs before the first page of each job, resetting the layout lists, row index, page counter
    /// and flags so the same instance can print again. It also sums the on-screen column widths
    /// that PrintPage scales from.
    /// </summary>
    private void _printDocument_BeginPrint(object sender, PrintEventArgs e)
    {
        // Text is centred both ways with ellipsis trimming, for headers, cells and the no-results
        // box.
        strFormat = new StringFormat();
        strFormat.Alignment = StringAlignment.Center;
        strFormat.LineAlignment = StringAlignment.Center;
        strFormat.Trimming = StringTrimming.EllipsisCharacter;

        arrColumnLefts.Clear();
        arrColumnWidths.Clear();
        iCellHeight = 0;
        iRow = 0;
        page = 0;
        bFirstPage = true;
        bNewPage = true;

        // Calculating Total Widths
        iTotalWidth = 0;
        foreach (DataGridViewColumn dgvGridCol in gw.Columns)
        {
            iTotalWidth += dgvGridCol.Width;
        }
    }
}
