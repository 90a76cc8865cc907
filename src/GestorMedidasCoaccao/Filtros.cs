/*
 * Builds and drives a free-text row filter shared by every active record table. Desenhar must run
 * first: it lays out a label, one checked box per filterable column of the active table, a text
 * box filling the remaining width and a clear button at the right, all kept in static fields that
 * the other methods read. Any text change or box toggle rebuilds a DataView RowFilter for each
 * table in TabelaRegistos.Activos, or clears it when the filter is inactive. TextoCompleto and
 * TextoSimples turn the current filter into a caption and into a file-name fragment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

namespace GestorMedidasCoaccao
{
    class Filtros
    {
        static Label LegendaFiltro;
        static List<CheckBox> Controlos;
        static TextBox TextoFiltro;
        static Button LimparFiltro;
        /// <summary>
        /// Width in pixels of the clear button at the container's right edge; the text box leaves
        /// this plus a 10-pixel gap.
        /// </summary>
        static int TamanhoLimparFiltro = 100;

        public static TabelaRegistos TabelaActual;
        static Regex NomeFicheiroRegex = new Regex(@"(\\|/|:|\""|\*|\||\?|<|>)");

        public static void Desenhar(Panel contentor)
        {
            String[] filtros = TabelaRegistos.Activo.Filtraveis();
            // With no filterable columns nothing is built, the static controls stay null and
            // Activo reports false.
            if (filtros.Length == 0)
                return;

            int x = 0;
            int tabIndex = 2;
            
            LegendaFiltro = new Label
            {
                Name = "legendaFiltro",
                AutoSize = true,
                Location = new Point(0, 0),
                TabIndex = 1,
                Text = "Filtro:"
            };
            contentor.Controls.Add(LegendaFiltro);
            x += LegendaFiltro.Size.Width;

            Controlos = new List<CheckBox>();
            foreach (String coluna in filtros)
            {
                CheckBox escolhaFiltro = new CheckBox
                {
                    AutoSize = true,
                    Checked = true,
                    CheckState = CheckState.Checked,
                    Location = new Point(x, 0),
                    Name = "filtro" + coluna,
                    TabIndex = tabIndex,
                    Text = coluna,
                    UseVisualStyleBackColor = true
                };
                // Toggling a box enables or disables the text box and reapplies the filter at
                // once.
                escolhaFiltro.CheckedChanged += GerirFiltro;
                contentor.Controls.Add(escolhaFiltro);
                Controlos.Add(escolhaFiltro);

                tabIndex++;
                x += escolhaFiltro.Width;
            }

            TextoFiltro = new TextBox()
            {
                BorderStyle = BorderStyle.FixedSingle,
                Location = new Point(x, 0),
                MaxLength = 500,
                Name = "filtro",
                Size = new Size(contentor.Width - x - Filtros.TamanhoLimparFiltro - 10, contentor.Height),
                TabIndex = 0,
                AutoCompleteMode = AutoCompleteMode.Suggest,
                AutoCompleteSource = AutoCompleteSource.CustomSource
            };
            TextoFiltro.TextChanged += TextoFiltro_TextoAlterado;
            // Suggestions are rebuilt on each focus, so they follow the rows loaded at that
            // moment.
            TextoFiltro.Enter += TextoFiltro_ActualizarCompletarAutomatico;
            contentor.Controls.Add(TextoFiltro);

            LimparFiltro = new Button
            {
                Location = new Point(contentor.Width - Filtros.TamanhoLimparFiltro, 0),
                Name = "limparFiltro",
                Text = "Limpar",
                Size = new Size(Filtros.TamanhoLimparFiltro, contentor.Height),
                TabIndex = 2,
                UseVisualStyleBackColor = true,
                Enabled = TextoFiltro.Text != ""
            };
            LimparFiltro.Click += Filtro_Limpar_Clique;
            contentor.Controls.Add(LimparFiltro);
        }

        public static bool Activo()
        {
            // True only once Desenhar has built the text box, the text is non-empty and at least
            // one column box is checked.
            return TextoFiltro != null && TextoFiltro.Text != "" && AlgumFiltroActivo();
        }

        public static string TextoCompleto()
        {
            if (!Activo())
                return "";
            string campos = "";
            int camposAtivos = 0;
            foreach (CheckBox cb in Controlos)
            {
                if (!cb.Checked) continue;
                if (campos != "") campos += ", ";
                campos += cb.Text;
                camposAtivos++;
            }
            // With Nome and Processo checked out of three boxes and the text Silva, this gives
            // "Filtro (Nome, Processo): Silva"; with every box checked it gives "Filtro: Silva".
            return String.Format(
                "Filtro{0}: {1}",
                camposAtivos == Controlos.Count ? "" : " (" + campos + ")",
                TextoFiltro.Text);
        }

        public static string TextoSimples()
        {
            if (!Activo())
                return "";
            // Each character matched by NomeFicheiroRegex becomes an underscore, so "a/b?" gives
            // "a_b_".
            return NomeFicheiroRegex.Replace(TextoFiltro.Text, "_");
        }

        private static void TextoFiltro_TextoAlterado(Object sender, EventArgs e)
        {
            // When the filter is inactive, every table's RowFilter is reset so all rows show, and
            // the clear button is greyed out.
            if (!Activo())
            {
                LimparFiltro.Enabled = false;
                foreach (TabelaRegistos registos in TabelaRegistos.Activos)
                    registos.Tabela.DefaultView.RowFilter = null;
                return;
            }

            foreach (TabelaRegistos registos in TabelaRegistos.Activos)
                registos.Tabela.DefaultView.RowFilter = FiltroPara(registos);
            LimparFiltro.Enabled = true;

        }

        /// <summary>
        /// Builds one LIKE test for each checked column that the table has, joined with OR: columns
        /// Nome and Processo with the text Silva give "Nome LIKE '%Silva%' OR Processo LIKE
        /// '%Silva%'". If none of the checked columns is present, the result is empty and the table
        /// shows every row.
        /// </summary>
        private static string FiltroPara(TabelaRegistos tabela)
        {
            string texto = "";
            foreach (CheckBox cb in Controlos)
                if (cb.Checked && tabela.Tabela.Columns.Contains(cb.Text))
                {
                    if (texto != "")
                        texto += " OR ";
                    texto += cb.Text + " LIKE '%" + EscaparLike(TextoFiltro.Text) + "%'";
                }
            return texto;
        }

        /// <summary>
        /// Makes the text literal inside a LIKE pattern: *, %, [ and ] are wrapped in brackets and
        /// a single quote is doubled, so "50%" becomes "50[%]" and "O'Neil" becomes "O''Neil".
        /// </summary>
        private static string EscaparLike(string valor)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in valor)
            {
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                    sb.Append('[').Append(ch).Append(']');
                else if (ch == '\'')
                    sb.Append("''");
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        private static void Filtro_Limpar_Clique(Object sender, EventArgs e)
        {
            // Emptying the text fires TextChanged, which removes the row filters and disables the
            // button.
            TextoFiltro.Text = "";
        }

        private static void TextoFiltro_ActualizarCompletarAutomatico(Object sender, EventArgs e)
        {
            AutoCompleteStringCollection colecção = new AutoCompleteStringCollection();
            // Returning here leaves the previous suggestion list in place.
            if (TabelaActual == null)
                return;
            foreach (DataRow registo in TabelaActual.Tabela.Rows)
                foreach (CheckBox controlo in Controlos)
                    if (controlo.Checked && TabelaActual.Tabela.Columns.Contains(controlo.Text))
                        colecção.Add(registo[controlo.Text].ToString());
            TextoFiltro.AutoCompleteCustomSource = colecção;
        }

        private static void GerirFiltro(Object sender, EventArgs e)
        {
            // With every box unchecked the text box is disabled, and the reapply below then clears
            // all row filters because Activo is false.
            TextoFiltro.Enabled = AlgumFiltroActivo();

            TextoFiltro_TextoAlterado(sender, e);
        }

        private static bool AlgumFiltroActivo()
        {
            foreach (CheckBox cb in Controlos)
                if (cb.Checked)
                    return true;
            return false;
        }
    }
}
