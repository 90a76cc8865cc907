/*
 * Shows one tab per active records table and moves a single grid into whichever tab is selected,
 * rebinding it to that table. Cell edits, choice lists and the date picker feed changes back into
 * the table, which recalculates the row; the tray, the tab colours and the grid are then
 * refreshed. Row and tab colours come from each table's alert type, and clicking a date column
 * header sorts through a hidden key column. A five-minute timer saves everything and recalculates
 * when the day changes, and closing or minimising can hide the window in the tray. The field
 * registos and Filtros.TabelaActual must always point to the same table as the selected tab.
 */
namespace GestorMedidasCoaccao
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>Janela principal do programa: tabela dos registos de cada separador, filtros e barra de ferramentas.</summary>
    public class JanelaPrincipal : Form
    {
        /// <summary>
        /// Replaced only in the constructor and Separador_Alterado. Every grid handler reads it, so
        /// it must match the selected tab index in TabelaRegistos.Activos.
        /// </summary>
        private TabelaRegistos registos; // tabela de registos do separador que está activo

        /// <summary>
        /// Static, so it survives the form. SetVisibleCore sets it on the first show, which means
        /// the start-up options are applied once per process.
        /// </summary>
        public static bool Iniciado = false; // já criou a janela?
        /// <summary>
        /// Static. The timer compares its date with today's to detect a new day, and printing puts
        /// it in the title. Only the timer moves it forward, after a recalculation.
        /// </summary>
        private static DateTime UltimaActualizacao = DateTime.Now; // quando foi feita a última actualização

        // altura da linha do cabeçalho "ideal" (medida nos cabeçalhos com mais linhas de texto);
        // altura "alvo", que é a usada no cabeçalho;
        // altura "normal" das linhas, usada para ver quantas cabem na janela
        private int alturaCabecalhoNatural = 0;
        /// <summary>
        /// Stays 0 until RegularAlturaCabecalho runs. RegularAlturasLinhas subtracts it from the
        /// grid height to get the room left for rows.
        /// </summary>
        private int alturaCabecalhoAlvo = 0;
        /// <summary>
        /// Taken once from the first row and never reset. While it is 0, RegularAlturasLinhas does
        /// nothing.
        /// </summary>
        private int alturaLinhaNatural = 0;
        /// <summary>
        /// Static and built in CriarEstilos from the grid's cell font. The cell formatting handler
        /// uses it for cells whose act has an alert.
        /// </summary>
        private static Font FonteNegritoCelula;

        // os 4 estilos de linha (pintura das linhas consoante o alerta), guardados para não os criar cada vez que é pintada uma linha
        private static readonly DataGridViewCellStyle[] EstiloLinhas = new DataGridViewCellStyle[4];

        /// <summary>
        /// -1 means the mouse is over no tab. Separadores_DesenhaAba lightens the tab with this
        /// index when it is not the selected one.
        /// </summary>
        private int abaSobre = -1;                 // separador que tem o rato em cima (realce do cabeçalho)

        /// <summary>
        /// Only FecharPrograma (the tray menu's "Sair") sets it. Without it,
        /// JanelaPrincipal_AFechar would cancel the close and hide the window.
        /// </summary>
        private bool forcarFecho = false;          // para conseguir fechar o programa quando ele está em modo "fechar para a bandeja"

        /// <summary>
        /// Holds the column whose header shows the date sort glyph. Both sort fields are reset
        /// whenever the columns are rebuilt, because the old column objects are no longer in the
        /// grid.
        /// </summary>
        private DataGridViewColumn colunaDataOrdenada = null;      // coluna que está actualmente ordenada por data
        private SortOrder ordemDataAtual = SortOrder.None;         // ordem da ordenação actual
        /// <summary>
        /// Created lazily on the first date edit. It delays opening the picker until the click that
        /// started the edit has finished.
        /// </summary>
        private Timer timerAbrirSelector;          // faz abrir o selector de data um bocadinho depois de se clicar na célula

        /// <summary>
        /// Holds the timer, the tray icon and its menu, which Dispose releases together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DataGridView tabelaVisualRegistos;
        private SeparadoresPlanos separadores;
        /// <summary>
        /// Null until the first date cell is edited. After that, one picker is reused for every
        /// date cell. It is a child of the grid, so it travels with the grid between tabs.
        /// </summary>
        private DateTimePicker selectorDeData;
        private Panel painelPrincipal;
        private Label legendaTitulo;
        private Button remover;
        private Button adicionar;
        private Button opcoes;
        private Timer temporizador;
        private Label legendaContagem;
        private NotifyIcon iconeBandeja;
        private ContextMenuStrip menuBandeja;
        private ToolStripMenuItem menuBandejaMostrar;
        private ToolStripMenuItem menuBandejaOpcoes;
        private ToolStripMenuItem menuBandejaSair;
        private Button imprimir;
        private Panel zonaFiltro;
        private Button sair;
        private Button ExportarTabela;
        private Button transitar;
        private SaveFileDialog dialogoExportar;

        public JanelaPrincipal()
        {
            this.InitializeComponent();
            this.Text = Programa.Titulo;
            this.legendaTitulo.Text = Programa.Titulo;
            // Uses the product of TabelaRegistos.Activo before any tab has been selected;
            // ActualizarNumeroLinhas later replaces this text.
            this.legendaContagem.Text = "0 " + TabelaRegistos.Activo.Produto.ContagemInicial;

            // cria um separador para cada tabela de registos
            this.separadores.TabPages.Clear();
            // One tab per active table, in the same order. Separadores_DesenhaAba and
            // Separador_Alterado both rely on a tab's index being the table's index in
            // TabelaRegistos.Activos.
            foreach (TabelaRegistos tabela in TabelaRegistos.Activos)
            {
                TabPage separador = new TabPage(tabela.Produto.NomeSeparador);
                this.separadores.TabPages.Add(separador);
                // Entering a page's body counts as leaving the tab headers, so the hover highlight
                // is cleared there too.
                separador.MouseEnter += this.Separadores_RatoSaiu;
            }
            // Subscribed once the pages exist. From then on, the handler sets registos from
            // whichever index is selected.
            this.separadores.SelectedIndexChanged += this.Separador_Alterado;
            // OwnerDrawFixed makes the control raise DrawItem for every tab header, so
            // Separadores_DesenhaAba paints all of them.
            this.separadores.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.separadores.DrawItem += this.Separadores_DesenhaAba;
            this.separadores.MouseMove += this.Separadores_RatoMove;
            this.separadores.MouseLeave += this.Separadores_RatoSaiu;
            // Needs only SelectedTab, so it can run before registos is set.
            this.MoverGrelhaParaAba(); // põe a grelha dentro do separador seleccionado
            // Set before PrepararTabelaVisual, which binds the grid to this table's columns and
            // data.
            this.registos = TabelaRegistos.Activo;
            Filtros.TabelaActual = this.registos;
            this.Icon = Icones.Obter(Alertas.Tipo.Nenhum);
            Bandeja.Iniciar(this.iconeBandeja);
            // Must run before the grid paints a row. RowPrePaint indexes EstiloLinhas, and cell
            // formatting uses FonteNegritoCelula.
            this.CriarEstilos();

            // prepara a tabela de uma só vez, sem redesenhar a cada alteração
            this.SuspendLayout();  // (deixa de actualizar o desenho do ecrã; faz todas as alterações ao mesmo tempo, e só no fim actualiza o ecrã)
            this.PrepararTabelaVisual();
            Filtros.Desenhar(this.zonaFiltro);
            // Called while layout is suspended, together with the column and filter setup, so the
            // screen updates once at ResumeLayout.
            SetDoubleBuffer(this.tabelaVisualRegistos, true);
            this.ResumeLayout(); // (volta a actualizar o desenho do ecrã)

            // Both calls are queued with BeginInvoke, so they run after Shown returns and the grid
            // has laid out and bound its rows. Only then can the header be measured in AutoSize
            // mode, and only then can the current cell that binding places on the first row be
            // cleared.
            this.Shown += (a, b) => { this.BeginInvoke((Action)this.RegularAlturaCabecalho); this.BeginInvoke((Action)this.LimparSelecaoAutomatica); this.BeginInvoke((Action)this.ActualizarContagem); };
            // Not every grid raises RowsAdded and RowsRemoved for rows that come through its data
            // source (Mono's does not), so the count also follows each register's view, which
            // adding, removing, transiting and filtering all change. It is read once the grid has
            // caught up with the view.
            foreach (TabelaRegistos tabela in TabelaRegistos.Activos)
                tabela.Tabela.DefaultView.ListChanged += (a, b) => { if (b.ListChangedType != ListChangedType.ItemChanged && this.IsHandleCreated) this.BeginInvoke((Action)this.ActualizarContagem); };
            // 5 minutes gives 300000 ms.
            this.temporizador.Interval = (int)TimeSpan.FromMinutes(5).TotalMilliseconds; // verificar de 5 em 5 minutos se o dia já mudou
        }

        // --- Separadores ---

        // desenha a aba de um separador com a cor do estado dos alertas da respectiva tabela
        private void Separadores_DesenhaAba(object sender, DrawItemEventArgs e)
        {
            // e.Index is both the tab index and the table index in TabelaRegistos.Activos, as
            // built in the constructor.
            TabPage aba = this.separadores.TabPages[e.Index];
            TabelaRegistos tabela = TabelaRegistos.Activos[e.Index];
            bool selecionado = e.Index == this.separadores.SelectedIndex;

            // cor de fundo da aba e do texto, conforme o estado dos alertas
            Color fundo, letra;
            // The selected tab always stays white, whatever its alert state; only the other tabs
            // show their table's colour.
            if (selecionado)
            {
                fundo = SystemColors.Window;          // branco
                letra = SystemColors.ControlText;      // preto
            }
            else
            {
                // Both red types share one look. Any other type, including Nenhum, keeps the
                // normal control colour.
                switch (tabela.Alertas.Actual())
                {
                    case Alertas.Tipo.Vermelho:
                    case Alertas.Tipo.Expirado: fundo = Color.Red; letra = Color.White; break;      // vermelho
                    case Alertas.Tipo.Amarelo: fundo = Color.Yellow; letra = Color.Black; break;    // amarelo
                    default: fundo = SystemColors.Control; letra = SystemColors.ControlText; break; // cor normal
                }
            }

            // quando o rato está por cima de uma aba que não é a que está seleccionada, clareia-a para dar a ideia de que está por cima
            if (!selecionado && e.Index == this.abaSobre)
                fundo = TomMaisClara(fundo);

            // At this point fundo may already have been lightened for hover.
            Rectangle limite = e.Bounds;

            // pinta o fundo e desenha a moldura à volta da aba
            using (SolidBrush pincel = new SolidBrush(fundo))
                e.Graphics.FillRectangle(pincel, limite.X, limite.Y, limite.Width, limite.Height);
            // Only the top, left and right edges are drawn. With no bottom line, the tab stays
            // visually joined to its page.
            using (Pen linha = new Pen(SystemColors.ControlDark))
            {
                e.Graphics.DrawLine(linha, limite.X, limite.Y, limite.Right - 1, limite.Y);
                e.Graphics.DrawLine(linha, limite.X, limite.Y, limite.X, limite.Bottom - 1);
                e.Graphics.DrawLine(linha, limite.Right - 1, limite.Y, limite.Right - 1, limite.Bottom - 1);
            }

            // escreve o nome do separador ao centro (reticências se não couber)
            TextRenderer.DrawText(e.Graphics, aba.Text, this.separadores.Font, this.separadores.GetTabRect(e.Index), letra, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        // versão mais clara de uma cor (usada no rato por cima da aba que não está seleccionada)
        private static Color TomMaisClara(Color cor)
        {
            // Moves each channel halfway towards 255 with integer division, and alpha is always
            // 255. Red (255,0,0) becomes (255,127,127) because 0+255*50/100 = 127, and yellow
            // (255,255,0) becomes (255,255,127).
            return Color.FromArgb(cor.R + (255 - cor.R) * 50 / 100, cor.G + (255 - cor.G) * 50 / 100, cor.B + (255 - cor.B) * 50 / 100);
        }

        // quando o rato passa sobre os separadores, descobre em que aba está e redesenha os separadores (realçando essa aba no cabeçalho)
        private void Separadores_RatoMove(object sender, MouseEventArgs e)
        {
            // Hit-tests each tab rectangle in turn; the result stays -1 when the mouse is between
            // or beyond the tabs.
            int aba = -1;
            for (int i = 0; i < this.separadores.TabPages.Count; i++)
                if (this.separadores.GetTabRect(i).Contains(e.Location)) { aba = i; break; }
            // The control is repainted only when the hovered tab changes, not on every mouse move.
            if (aba != this.abaSobre)
            {
                this.abaSobre = aba;
                this.separadores.Invalidate();
            }
        }

        // quando o rato sai dos separadores, volta ao estado normal
        private void Separadores_RatoSaiu(object sender, EventArgs e)
        {
            // The check avoids repainting when no tab was highlighted.
            if (this.abaSobre != -1)
            {
                this.abaSobre = -1;
                this.separadores.Invalidate();
            }
        }

        // coloca a grelha dentro do separador que está seleccionado
        private void MoverGrelhaParaAba()
        {
            // Does nothing when there is no selected tab or the grid is already inside it.
            TabPage separador = this.separadores.SelectedTab;
            if (separador == null || this.tabelaVisualRegistos.Parent == separador)
                return;
            // Adding the grid to another tab's controls takes it out of the tab it was in before.
            separador.Controls.Add(this.tabelaVisualRegistos);
            // The area every page gets, since a page added before the control has a handle keeps
            // its default size until it is first shown.
            Rectangle area = new Rectangle(Point.Empty, this.separadores.DisplayRectangle.Size); // 1px de folga à volta, para não tapar a moldura do separador
            // Leaves 1 px on every side. A 300x200 client area gives a grid at (1,1) sized
            // 298x198.
            this.tabelaVisualRegistos.Bounds = new Rectangle(area.X + 1, area.Y + 1, area.Width - 2, area.Height - 2);
        }

        private void Separador_Alterado(object sender, EventArgs e)
        {
            int indice = this.separadores.SelectedIndex;
            // Ignores an index with no matching table, such as -1 while the tab pages are
            // changing.
            if (indice < 0 || indice >= TabelaRegistos.Activos.Count)
                return;
            // The picker belongs to the grid and points at a cell of the previous table, so it is
            // hidden before the grid is rebound.
            if (this.selectorDeData != null)
                this.selectorDeData.Visible = false;

            // registos and Filtros.TabelaActual change together, before the columns are rebuilt
            // from the new table.
            this.registos = TabelaRegistos.Activos[indice];
            Filtros.TabelaActual = this.registos;
            this.MoverGrelhaParaAba();
            // The sort state is cleared here as well as in PrepararTabelaVisual.
            this.colunaDataOrdenada = null;
            this.ordemDataAtual = SortOrder.None;
            this.PrepararTabelaVisual();
            // After the first call the header is in DisableResizing mode, so this reuses the
            // stored height and, if it is still 0, picks up the row height from the new rows.
            this.RegularAlturaCabecalho();
            this.tabelaVisualRegistos.Refresh();
            // The arguments are null because the method also serves as the RowsAdded and
            // RowsRemoved handler.
            this.ActualizarNumeroLinhas(null, null);
        }

        // actualiza o texto "N presos / resultados" e reajusta as alturas das linhas
        private void ActualizarNumeroLinhas(object sender, EventArgs e)
        {
            // Runs on every row added or removed, so the label and the row heights follow each
            // change in the number of rows.
            this.legendaContagem.Text = this.TextoNumeroLinhas();
            this.RegularAlturasLinhas();
        }

        private void ActualizarContagem() { this.ActualizarNumeroLinhas(null, null); }

        private void CriarEstilos()
        {
            // Replaces the 11 px font set in InitializeComponent with the system default before
            // the label fonts below are derived from it.
            this.Font = SystemFonts.DefaultFont;
            // The bold font copies the family and size of the grid cells, so bold cells keep their
            // size.
            FonteNegritoCelula = new Font(this.tabelaVisualRegistos.DefaultCellStyle.Font.FontFamily, this.tabelaVisualRegistos.DefaultCellStyle.Font.Size, FontStyle.Bold);
            this.legendaTitulo.Font = new Font(this.Font.FontFamily, this.Font.Size + 1, FontStyle.Bold);
            this.legendaContagem.Font = new Font(this.Font.FontFamily, this.Font.Size + 1);

            // estilos das linhas: vermelho e amarelo (linhas com alerta) e o estilo normal
            DataGridViewCellStyle estiloVermelho = new DataGridViewCellStyle(this.tabelaVisualRegistos.DefaultCellStyle) { BackColor = Color.Red, ForeColor = Color.White, Alignment = DataGridViewContentAlignment.NotSet };
            // Both styles are copies of the grid default with new colours. Alignment is NotSet so
            // that, for alert rows, each column's own alignment is still inherited.
            DataGridViewCellStyle estiloAmarelo = new DataGridViewCellStyle(this.tabelaVisualRegistos.DefaultCellStyle) { BackColor = Color.Yellow, ForeColor = Color.Black, Alignment = DataGridViewContentAlignment.NotSet };
            // The array is indexed by casting an alert type to int, so every type used must fall
            // within the four slots. Both red types share one style instance.
            EstiloLinhas[(int)Alertas.Tipo.Vermelho] = estiloVermelho;
            EstiloLinhas[(int)Alertas.Tipo.Expirado] = estiloVermelho;
            EstiloLinhas[(int)Alertas.Tipo.Amarelo] = estiloAmarelo;
            // The Nenhum slot holds the grid default itself. RowPrePaint never assigns it; it
            // clears the row style instead.
            EstiloLinhas[(int)Alertas.Tipo.Nenhum] = this.tabelaVisualRegistos.DefaultCellStyle;
        }

        private void PrepararTabelaVisual()
        {
            // With automatic columns off, binding shows only the columns from GerarColunasGrid,
            // even though the DataTable has others.
            this.tabelaVisualRegistos.AutoGenerateColumns = false;
            // cor das linhas da grelha: a cor do caixilho dos botões, 35% mais clara
            Color corDasBordas = SystemColors.ControlDark;        // caixilho dos botões
            // Moves each channel of ControlDark 35% of the way towards 255. A channel of 160
            // becomes 160+95*35/100 = 193.
            this.tabelaVisualRegistos.GridColor = Color.FromArgb(corDasBordas.R + (255 - corDasBordas.R) * 35 / 100, corDasBordas.G + (255 - corDasBordas.G) * 35 / 100, corDasBordas.B + (255 - corDasBordas.B) * 35 / 100);
            // The old column objects are dropped here, which is why the date sort state is reset
            // right after.
            this.tabelaVisualRegistos.Columns.Clear();
            this.colunaDataOrdenada = null;
            this.ordemDataAtual = SortOrder.None;
            // GerarColunasGrid is given the grid's current width to size its columns.
            this.tabelaVisualRegistos.Columns.AddRange(this.registos.GerarColunasGrid(this.tabelaVisualRegistos.Width));
            int largura = 0;
            foreach (DataGridViewColumn coluna in this.tabelaVisualRegistos.Columns) largura += coluna.Width;
            int espaçoRestante = this.tabelaVisualRegistos.Width - largura;
            // Any width the columns leave unused goes to the last column. A 1000 px grid with
            // columns totalling 940 px widens the last column by 60. If the columns are wider than
            // the grid, nothing changes.
            if (espaçoRestante > 0)
                this.tabelaVisualRegistos.Columns[this.tabelaVisualRegistos.Columns.Count - 1].Width += espaçoRestante;

            // ordenar por datas: só nas colunas de data que têm coluna-chave correspondente (nas outras não dava, seriam ordenadas por ordem de texto)
            foreach (DataGridViewColumn coluna in this.tabelaVisualRegistos.Columns)
            {
                int indice = this.tabelaVisualRegistos.Columns.IndexOf(coluna);
                // Programmatic mode makes the grid raise the header click but not sort by itself.
                // TabelaVisualRegistos_ClicarNoCabecalho then sorts through the key column. Other
                // columns keep the mode GerarColunasGrid gave them.
                if (this.registos.EData(indice) && this.registos.TemChavesData)
                    coluna.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            // Removing the handler before adding it keeps exactly one subscription, even though
            // this method runs on every tab change.
            this.tabelaVisualRegistos.ColumnHeaderMouseClick -= this.TabelaVisualRegistos_ClicarNoCabecalho;
            this.tabelaVisualRegistos.ColumnHeaderMouseClick += this.TabelaVisualRegistos_ClicarNoCabecalho;
            // Binding creates the rows, which raises RowsAdded and so updates the count label and
            // the row heights.
            this.tabelaVisualRegistos.DataSource = this.registos.Tabela;
            // Rebuilding and binding can leave a current cell on the first row; it is cleared so
            // nothing starts out selected.
            if (this.tabelaVisualRegistos.CurrentCell != null)
                this.tabelaVisualRegistos.CurrentCell = null; // a célula activa volta a "nenhuma" após recriar as colunas
            // The button is shown only when the product has a TransitoDestino; TransitarParaPresos
            // looks that table up by key.
            this.transitar.Visible = this.registos.Produto.TransitoDestino != null;
            this.ActualizarBotoesDeSelecao(null, null);
        }

        // limpa a célula activa, que a grelha põe automaticamente na primeira linha depois de ser preenchida
        private void LimparSelecaoAutomatica()
        {
            // Queued from Shown because the grid sets this cell only after it has been filled.
            if (this.tabelaVisualRegistos.CurrentCell != null)
                this.tabelaVisualRegistos.CurrentCell = null;
        }

        // mede um cabeçalho para o mostrar todo (usa mais ou menos linhas de texto consoante a largura da coluna)
        private void RegularAlturaCabecalho()
        {
            // Only the first call finds the header in AutoSize mode. There it lets the grid size
            // the header and keeps the largest height seen.
            if (this.tabelaVisualRegistos.ColumnHeadersHeightSizeMode == DataGridViewColumnHeadersHeightSizeMode.AutoSize)
            {
                this.tabelaVisualRegistos.AutoResizeColumnHeadersHeight();
                this.alturaCabecalhoNatural = Math.Max(this.alturaCabecalhoNatural, this.tabelaVisualRegistos.ColumnHeadersHeight);
            }
            // When nothing has been measured yet, there is no height to apply.
            if (this.alturaCabecalhoNatural == 0)
                return;

            // altura normal das linhas, tirada da primeira linha
            if (this.alturaLinhaNatural == 0 && this.tabelaVisualRegistos.Rows.Count > 0)
                this.alturaLinhaNatural = this.tabelaVisualRegistos.Rows[0].Height;

            // fixa o cabeçalho na altura "ideal" (depois deixa de ser ajustado automaticamente)
            this.alturaCabecalhoAlvo = this.alturaCabecalhoNatural;                    // idealmente coube todo
            // From now on the header height no longer follows its content. Later tabs reuse the
            // stored natural height and skip the AutoSize branch.
            this.tabelaVisualRegistos.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.tabelaVisualRegistos.ColumnHeadersHeight = this.alturaCabecalhoAlvo;
            this.tabelaVisualRegistos.Invalidate();
            // The row heights depend on the header height just fixed, so they are recalculated
            // last.
            this.RegularAlturasLinhas();
        }

        // altura ideal do cabeçalho: a das colunas com mais linhas de texto
        private int MedirAlturaNaturalCabecalho()
        {
            // Uses the header style's font when it has one, otherwise the grid font.
            Font fonteCabecalho = this.tabelaVisualRegistos.ColumnHeadersDefaultCellStyle.Font ?? this.tabelaVisualRegistos.Font;
            int alturaNatural = 0;
            foreach (DataGridViewColumn coluna in this.tabelaVisualRegistos.Columns)
            {
                // Wraps each header at its column width minus 10 px, never below 20 px, with
                // practically unlimited height, so the result reflects the number of wrapped
                // lines.
                Size tamanho = TextRenderer.MeasureText(coluna.HeaderText, fonteCabecalho, new Size(Math.Max(coluna.Width - 10, 20), int.MaxValue / 2), TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak);
                if (tamanho.Height > alturaNatural)
                    alturaNatural = tamanho.Height;
            }
            // A tallest header of two 13 px lines measures 26, so this returns 34.
            return alturaNatural + 8; // folga para o sinal de ordenação, etc.
        }

        // Ajusta a altura das linhas ao espaço disponível.
        // Quando há pelo menos tantas linhas como as que cabem, as últimas visíveis dividem o espaço entre si;
        // quando são poucas mas não cabem todas com a altura normal, todas ficam um pouco menores.
        private void RegularAlturasLinhas()
        {
            // Does nothing until RegularAlturaCabecalho has recorded a natural row height, and
            // does nothing on an empty grid.
            if (this.alturaLinhaNatural <= 0 || this.tabelaVisualRegistos.Rows.Count == 0)
                return;

            DataGridView tabela = this.tabelaVisualRegistos;
            // Uses the fixed header height, not the grid's current ColumnHeadersHeight.
            int alturaDisponivel = tabela.Height - this.alturaCabecalhoAlvo; // espaço disponível para as linhas

            int totalLinhas = tabela.Rows.Count;

            if (alturaDisponivel <= 0)
                return;

            // With 445 px of grid and a 34 px header, 411 px are left. At 22 px per row, 411/22
            // gives 18 rows.
            int linhasVisiveis = alturaDisponivel / this.alturaLinhaNatural; // quantas a altura normal permitiria
            if (linhasVisiveis < 1)
                return;

            // começa com todas as linhas na altura normal
            for (int i = 0; i < totalLinhas; i++)
                tabela.Rows[i].Height = this.alturaLinhaNatural;

            // Earlier rows keep the natural height, so the rows fill the grid exactly when it is
            // scrolled to the bottom.
            if (totalLinhas >= linhasVisiveis)
            {
                // as “linhasVisiveis” linhas visíveis ficam com a mesma altura, que é a altura normal ou uma ligeiramente maior se sobrar espaço
                int alturaLinha = alturaDisponivel / linhasVisiveis; // divisão inteira
                // Continuing the example, 411/18 = 22 with a remainder of 15. Rows with k at least
                // 3 get 23 px, so 15*23 + 3*22 = 411.
                int resto = alturaDisponivel - (alturaLinha * linhasVisiveis);
                for (int k = 0; k < linhasVisiveis; k++)
                    tabela.Rows[totalLinhas - linhasVisiveis + k].Height = alturaLinha + (k >= (linhasVisiveis - resto) ? 1 : 0);
                return;
            }

            // há menos linhas do que as que cabem: só ajusta se não sobrar espaço para mais uma linha
            int espacoNecessario = (totalLinhas + 1) * this.alturaLinhaNatural;
            if (espacoNecessario > alturaDisponivel)
            {
                // divide o espaço disponível pelas linhas
                int novaAltura = alturaDisponivel / totalLinhas; // divisão inteira
                int residuo = alturaDisponivel - (novaAltura * totalLinhas);
                for (int i = 0; i < totalLinhas; i++)
                    tabela.Rows[i].Height = novaAltura + (i < residuo ? 1 : 0); // as primeiras linhas ganham 1px de sobra
            }
        }

        // linha de dados que corresponde a uma linha da grelha
        private DataRow LinhaDeTabelaVisual(int indice)
        {
            // Negative indexes, such as the header row, give null.
            if (indice > this.tabelaVisualRegistos.Rows.Count || indice < 0)
                return null;
            // The grid is bound to a DataTable, so each bound item is a DataRowView that wraps the
            // DataRow.
            return ((DataRowView)this.tabelaVisualRegistos.Rows[indice].DataBoundItem).Row;
        }

        // activa o DoubleBuffered (protegido) da grelha, para evitar o piscar ao repintar as células
        private static void SetDoubleBuffer(object destino, bool valor)
        {
            // In a remote session the property is left unchanged.
            if (SystemInformation.TerminalServerSession)
                return;
            // DoubleBuffered is protected on Control, so it is set through reflection on the
            // DataGridView type.
            typeof(DataGridView).InvokeMember("DoubleBuffered", BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.NonPublic, null, destino, new object[] { valor });
        }

        // texto com o número de linhas: “N presos” (sem filtros) ou “N resultados” (com filtros)
        private string TextoNumeroLinhas()
        {
            // RowCount counts only the rows the grid holds, so with filters active it is the
            // number of matches.
            int numLinhas = this.tabelaVisualRegistos.RowCount;
            if (!Filtros.Activo())
                return numLinhas + (numLinhas == 1 ? " " + this.registos.Produto.ContagemUnico : " " + this.registos.Produto.ContagemPlural);
            return numLinhas + (numLinhas == 1 ? " resultado" : " resultados");
        }

        // Clicou numa célula da tabela: se for uma coluna de escolha, abre logo a lista de opções; se for uma coluna de data, prepara para abrir o selector de data
        private void TabelaVisualRegistos_CliqueCelula(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row (index -1) are ignored.
            if (e.RowIndex < 0)
                return;

            if (this.registos.MultiplosValores(e.ColumnIndex))
            {
                DataGridView tabela = sender as DataGridView;
                // The edit starts at once and the list drops down, so a single click opens the
                // choices. This assumes the editing control of these columns is a ComboBox.
                tabela.BeginEdit(true);
                ComboBox combo = tabela.EditingControl as ComboBox;
                combo.DroppedDown = true;
                combo.MouseWheel -= this.MultiplosValores_RodarRato;
                // The grid can hand back the same editing control on later edits, so the handler
                // is removed before it is added to avoid stacking.
                combo.MouseWheel += this.MultiplosValores_RodarRato;  // rodar o rato sobre a lista não abre uma nova lista por baixo
                return;
            }

            if (this.registos.MostrarData(e.ColumnIndex))
            {
                this.tabelaVisualRegistos.Focus();
                // BeginEdit raises CellBeginEdit, which cancels the text edit and positions the
                // date picker instead.
                this.tabelaVisualRegistos.BeginEdit(true); // abre o selector de data
            }
        }

        // Grava a edição da célula logo que ela fica alterada, para o valor ser aplicado sem ter de sair da célula.
        private void TabelaVisualRegistos_CelulaSuja(object sender, EventArgs e)
        {
            // By default a combo box choice reaches the cell only when the cell is left.
            // Committing as soon as the cell is dirty makes CellValueChanged fire right away.
            if (this.tabelaVisualRegistos.IsCurrentCellDirty)
                this.tabelaVisualRegistos.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        // Guardou mudanças numa célula: se for uma coluna de escolha ou uma data de verificação, recalcula a linha
        private void TabelaVisualRegistos_CelulaAlterada(object sender, DataGridViewCellEventArgs e)
        {
            // Only choice columns and verification date columns affect the alerts; other edits
            // need no recalculation.
            if (!this.registos.MultiplosValores(e.ColumnIndex) && !this.registos.EVerificacao(e.ColumnIndex)) // só interessa em mudanças de valores múltiplos e datas de verificação
                return;
            // After the row's alerts change, the tray state, the tab colours and the row colours
            // all need refreshing.
            this.registos.RecalcularLinha(this.LinhaDeTabelaVisual(e.RowIndex));
            Bandeja.Actualizar();
            this.separadores.Invalidate();
            this.tabelaVisualRegistos.Refresh(); // repinta a grelha logo
        }

        // Aplica o estilo (vermelho/amarelo/normal) consoante os alertas de cada linha antes de ser pintada
        private void TabelaVisualRegistos_PrePintarLinhaConsoanteAlerta(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (e.RowIndex > this.tabelaVisualRegistos.Rows.Count || e.RowIndex < 0)
                return;

            // The alert type is read from the DataRow behind the grid row, because sorting can
            // reorder the grid rows.
            DataGridViewRow linha = this.tabelaVisualRegistos.Rows[e.RowIndex];
            Alertas.Tipo tipo = this.registos.Alertas.ObterTipo(this.LinhaDeTabelaVisual(e.RowIndex));
            // Alert rows get the cached style for their type. A row that is back to Nenhum has its
            // style cleared, but only while it still carries a different background.
            if (tipo != Alertas.Tipo.Nenhum)
                linha.DefaultCellStyle = EstiloLinhas[(int)tipo];
            else if (linha.InheritedStyle.BackColor != this.tabelaVisualRegistos.DefaultCellStyle.BackColor)
                linha.DefaultCellStyle = null;
        }

        // Clicar no título de uma coluna de data ordena pelos dias e não por ordem de texto (coluna-chave)
        private void TabelaVisualRegistos_ClicarNoCabecalho(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Reached for every header click; only date columns in Programmatic mode are sorted
            // here.
            DataGridViewColumn coluna = this.tabelaVisualRegistos.Columns[e.ColumnIndex];

            // só as colunas de data com coluna-chave correspondente é que ordenam pelos dias; as outras usam a ordenação normal (por texto)
            if (coluna.SortMode != DataGridViewColumnSortMode.Programmatic)
            {
                // Clicking a column that is not a date column drops the date sort glyph and state;
                // the grid handles that column's own sort mode.
                if (this.colunaDataOrdenada != null)
                    this.colunaDataOrdenada.HeaderCell.SortGlyphDirection = SortOrder.None;
                this.colunaDataOrdenada = null;
                this.ordemDataAtual = SortOrder.None;
                return;
            }

            // Each date column has a key column in the DataTable. Nothing happens when the name is
            // empty or that column is missing.
            string chave = this.registos.NomeChaveOrdenacaoPara(e.ColumnIndex);
            if (String.IsNullOrEmpty(chave) || !this.registos.Tabela.Columns.Contains(chave))
                return;

            // The keys are recomputed first so the sort reflects the dates as they are now.
            this.registos.RecomputarChavesData();

            // clicar na coluna já ordenada inverte a ordem; caso contrário começa por ordem crescente
            this.ordemDataAtual = (coluna == this.colunaDataOrdenada && coluna.HeaderCell.SortGlyphDirection == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
            // The direction flips only when the same column is clicked again while ascending; any
            // other click starts ascending. The glyph on a different previously sorted column, or
            // on a column the grid sorted itself, is cleared.
            if (this.colunaDataOrdenada != null && this.colunaDataOrdenada != coluna)
                this.colunaDataOrdenada.HeaderCell.SortGlyphDirection = SortOrder.None;
            if (this.tabelaVisualRegistos.SortedColumn != null)
                this.tabelaVisualRegistos.SortedColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
            this.colunaDataOrdenada = coluna;
            // For a key column named X this becomes "[X] ASC" or "[X] DESC". The brackets let the
            // name contain spaces.
            this.registos.Tabela.DefaultView.Sort = "[" + chave + "] " + (this.ordemDataAtual == SortOrder.Ascending ? "ASC" : "DESC");
            coluna.HeaderCell.SortGlyphDirection = this.ordemDataAtual;
        }

        // Formata as datas consoante o estilo da linha; e mete as células em negrito quando há alerta
        private void TabelaVisualRegistos_FormatarCelulaConsoanteAlerta(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Alert rows have a DefaultCellStyle with a background, and that style is passed on;
            // other rows use the grid default.
            DataGridViewCellStyle estilo = this.tabelaVisualRegistos.DefaultCellStyle;
            if (this.tabelaVisualRegistos.Rows[e.RowIndex].DefaultCellStyle.BackColor != Color.Empty)
                estilo = this.tabelaVisualRegistos.Rows[e.RowIndex].DefaultCellStyle;
            this.registos.FormatarCelulaData(this.tabelaVisualRegistos, e, estilo);

            // célula deste acto com alerta → negrito
            int acto = this.registos.ActoDeColuna(e.ColumnIndex);
            if (acto != -1 && this.registos.Alertas.ObterTipo(this.LinhaDeTabelaVisual(e.RowIndex), acto) != Alertas.Tipo.Nenhum)
                e.CellStyle.Font = FonteNegritoCelula;
            else if (e.CellStyle.Font.Bold)
                e.CellStyle.Font = null;
        }

        // O utilizador mudou a data no selector: vai para o valor seleccionado na grelha, recalcula a linha e actualiza a bandeja e o cabeçalho
        private void GridDatePicker_ValueChanged(object sender, EventArgs e)
        {
            ((Data)this.tabelaVisualRegistos.CurrentCell.Value).Dia = this.selectorDeData.Value;
            // The new date is already in the cell's value, so the row's alerts are recalculated
            // from it, followed by the tray and the tab colours.
            this.registos.RecalcularLinha(this.LinhaDeTabelaVisual(this.tabelaVisualRegistos.CurrentCell.RowIndex));
            Bandeja.Actualizar();
            this.separadores.Invalidate();
        }

        // O utilizador escolheu uma data no selector: fecha-o e volta a pôr o foco na grelha
        private void GridDatePicker_CloseUp(object sender, EventArgs e)
        {
            // Closing the picker hides it and gives the focus back to the grid, so the keyboard
            // works on the cells again.
            this.selectorDeData.Visible = false;
            this.tabelaVisualRegistos.Focus();
        }

        // Rodar o rato sobre a lista (DataGridViewComboBox), não abre uma nova lista por baixo
        private void MultiplosValores_RodarRato(object sender, MouseEventArgs e)
        {
            // While the list is closed, the wheel event is marked handled so the combo box ignores
            // it. With the list open, the wheel scrolls the list.
            if (!(sender as ComboBox).DroppedDown)
                (e as HandledMouseEventArgs).Handled = true;
        }

        private void Adicionar_Click(object sender, EventArgs e)
        {
            // The new row goes into the bound table. After the refresh, the last grid row is made
            // current and its first cell opened for editing.
            this.registos.Adicionar();
            this.tabelaVisualRegistos.Refresh(); // repinta a grelha com a nova linha
            this.tabelaVisualRegistos.CurrentCell = this.tabelaVisualRegistos.Rows[this.tabelaVisualRegistos.Rows.Count - 1].Cells[0];
            this.tabelaVisualRegistos.BeginEdit(true);
        }

        // "Remover" e "Transitar para presos" só estão activos quando há alguma célula seleccionada
        private void ActualizarBotoesDeSelecao(object sender, EventArgs e)
        {
            // Both buttons follow the selection, and the Delete key checks the same Enabled flag.
            bool haSelecao = this.tabelaVisualRegistos.SelectedCells.Count > 0;
            this.remover.Enabled = haSelecao;
            this.transitar.Enabled = haSelecao;
        }

        private DataRow[] LinhasSeleccionadas()
        {
            // Several selected cells in one row give that row once; three cells across two rows
            // give two DataRows.
            return this.tabelaVisualRegistos.SelectedCells.Cast<DataGridViewCell>().Select(cell => ((DataRowView)cell.OwningRow.DataBoundItem).Row).Distinct().ToArray();
        }

        // Antes de remover ou transitar: pergunta “Tem a certeza que deseja …; a operação é irreversível”
        private bool ConfirmarOperacaoIrreversivel(string titulo, string descricao)
        {
            // Yes is the default button, and only a Yes answer returns true.
            return MessageBox.Show("Tem a certeza que deseja " + descricao + "?\n\nA operação é irreversível.", titulo, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        private void Remover_Click(object sender, EventArgs e)
        {
            DataRow[] linhas = this.LinhasSeleccionadas();
            // Reached when nothing is selected.
            if (linhas.Length == 0)
            {
                MessageBox.Show("Tem que seleccionar pelo menos uma célula para eliminar a respectiva linha", "Seleccionar célula");
                return;
            }
            if (!this.ConfirmarOperacaoIrreversivel("Eliminar linhas", "eliminar a(s) linha(s) seleccionada(s)"))
                return;
            // Layout is suspended while the rows leave the table; RowsRemoved updates the count.
            this.SuspendLayout();
            this.registos.Remover(linhas);
            this.ResumeLayout();
            // Removed rows may have carried alerts, so the tray and the tab colours are refreshed.
            Bandeja.Actualizar();
            this.separadores.Invalidate();
        }

        private void Transitar_Clique(object sender, EventArgs e)
        {
            DataRow[] linhas = this.LinhasSeleccionadas();
            if (linhas.Length == 0)
            {
                MessageBox.Show("Tem que seleccionar pelo menos uma célula para transitar a respectiva linha", "Seleccionar célula");
                return;
            }
            if (!this.ConfirmarOperacaoIrreversivel("Transitar para presos", "transitar a(s) linha(s) seleccionada(s) para os presos"))
                return;
            this.TransitarParaPresos(linhas);
        }

        // Transita as linhas seleccionadas para a tabela de destino (presos), guarda, actualiza e informa
        private void TransitarParaPresos(DataRow[] linhas)
        {
            // The destination is the active table whose Produto.Chave equals TransitoDestino.
            TabelaRegistos presos = null;  // tabela de presos
            foreach (TabelaRegistos tabela in TabelaRegistos.Activos)
                if (tabela.Produto.Chave == this.registos.Produto.TransitoDestino) { presos = tabela; break; }
            // Nothing happens when there is no such table or it is the current one.
            if (presos == null || presos == this.registos)
                return;

            this.SuspendLayout();
            // Returns the number of records moved, which the final message reports.
            int transitados = this.registos.TransitarPara(presos, linhas);
            this.ResumeLayout();
            // Both tables have changed, so every table is saved.
            TabelaRegistos.GuardarTodas();
            // Called directly so the count label is refreshed here as well.
            this.ActualizarNumeroLinhas(null, null);
            Bandeja.Actualizar();
            this.separadores.Invalidate();

            // 1 gives "1 " plus ContagemUnico plus " transitado."; 3 gives "3 " plus
            // ContagemPlural plus " transitados."
            string contagem = transitados == 1 ? presos.Produto.ContagemUnico : presos.Produto.ContagemPlural;
            MessageBox.Show(transitados + " " + contagem + " transitado" + (transitados == 1 ? "" : "s") + ".", "Transitar para presos");
        }

        // Imprimir...: monta o título com a tabela, a data da última actualização e os filtros activos
        private void Imprimir_Click(object sender, EventArgs e)
        {
            try
            {
                // The title is the product's print title, " em ", and the last recalculation time
                // in the short format. The active filters and the same total as the count label
                // are added.
                ClsPrint imprimir = new ClsPrint(this.tabelaVisualRegistos, this.registos.Produto.TituloImpressao + " em " + new Data(UltimaActualizacao, Data.Formato.Curto).ToString(), Filtros.TextoCompleto(), "Total: " + this.TextoNumeroLinhas());
                imprimir.PrintForm();
            }
            catch (Exception)
            {
                // Any exception while building or printing ends up in this message.
                MessageBox.Show("Ocorreu um erro ao efectuar a impressão.\n\nPor favor tente novamente.", "Erro a imprimir", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Opcoes_Click(object sender, EventArgs e)
        {
            // The same options window opens from the button and from the tray menu. After OK the
            // alerts and holidays may have changed, so the tabs and the grid are drawn again.
            if (Opcoes.MostrarJanela(this))
            {
                this.separadores.Invalidate();
                this.tabelaVisualRegistos.Refresh();
            }
        }

        private void Sair_Click(object sender, EventArgs e)
        {
            // Goes through FormClosing, so with the tray option on this only hides the window.
            this.Close();
        }

        // permite fechar o programa quando ele está em modo "fechar para a bandeja" (via o menu da bandeja do sistema)
        private void FecharPrograma(object sender, EventArgs e)
        {
            // The flag is set before Close so JanelaPrincipal_AFechar lets this close through.
            this.forcarFecho = true;
            this.Close();
        }

        // a fechar: se a opção "fechar para a bandeja" estiver activa, esconde a janela em vez de a fechar
        private void JanelaPrincipal_AFechar(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into hiding, and only while the option is on and the
            // close was not forced from the tray.
            if (Opcoes.FecharParaBandeja && e.CloseReason == CloseReason.UserClosing && !this.forcarFecho)
            {
                this.Hide();
                e.Cancel = true;
            }
        }

        private void JanelaPrincipal_Fechado(object sender, FormClosedEventArgs e)
        {
            // Saves every table whenever the form really closes, then removes the tray icon: Mono
            // does not dispose the main form, and a tray icon left to its finalizer outlives the
            // connection to the display.
            TabelaRegistos.GuardarTodas();
            this.iconeBandeja.Dispose();
        }

        // temporizador a cada 5 minutos: guarda, e se mudou o dia (ou passaram mais de X horas desde a última actualização) recalcula os alertas e actualiza a bandeja e o cabeçalho
        private void Temporizador(object sender, EventArgs e)
        {
            // Every tick saves, whether or not anything is recalculated.
            TabelaRegistos.GuardarTodas();

            DateTime agora = DateTime.Now;
            // 0 turns the hour limit off. With a value of 4, a tick 4 or more hours after the last
            // recalculation sets the limit as reached even on the same day.
            bool limiteDaBandejaAtingido = Opcoes.BandejaHorasAlerta > 0 && (agora - UltimaActualizacao).TotalHours >= Opcoes.BandejaHorasAlerta; // alertar a bandeja a cada X horas não importa se mudou o dia

            // Recalculation happens on a new calendar day or when the hour limit is reached.
            if (UltimaActualizacao.Date < agora.Date | limiteDaBandejaAtingido)
            {
                TabelaRegistos.RecalcularTodas();
                Bandeja.Actualizar();
                Bandeja.MostrarAvisos();
                this.separadores.Invalidate();
                this.tabelaVisualRegistos.Refresh();
                // The next day and hour checks count from this moment.
                UltimaActualizacao = agora;
            }
        }

        // quando é minimizado: se a opção estiver activa, esconde na bandeja
        private void JanelaPrincipal_Redimensionar(object sender, EventArgs e)
        {
            // Hides only when the window is minimised and the option is on.
            if (this.WindowState == FormWindowState.Minimized && Opcoes.MinimizarParaBandeja)
                this.Hide();
        }

        // Exportar Tabela...: sugere o nome do ficheiro (com a data e os filtros) e grava a tabela em CSV
        private void ExportarTabela_Clique(object sender, EventArgs e)
        {
            // The name is the product's ExportarBase, a dash and today's date as year-month-day,
            // written with the invariant culture.
            string ficheiroExportar = this.registos.Produto.ExportarBase + "-" + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

            // Exportar: colocar os filtros (só partes simples) no nome do ficheiro
            string textoFiltros = Filtros.TextoSimples();
            // A dash and the simple filter text are added only when filters are active.
            if (textoFiltros != "") ficheiroExportar += "-" + textoFiltros;

            ficheiroExportar += ".csv";

            // Only a suggestion; the user can change the name and folder in the dialog.
            this.dialogoExportar.FileName = ficheiroExportar;

            if (this.dialogoExportar.ShowDialog(this) != DialogResult.OK) // Não escolheu nenhum ficheiro
                return;

            // Exportar a tabela tal como está a ser mostrada
            bool exportado = this.registos.GuardarTabela(this.registos.Tabela.DefaultView.ToTable(), this.dialogoExportar.FileName);

            // The export is the table's DefaultView, with its current filter and sort order. The
            // messages use the product of Produto.Activo.
            if (exportado) // Exportado OK
                MessageBox.Show("Ficheiro de " + Produto.Activo.ContagemPlural + " exportado com sucesso.", "Sucesso", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show("Ocorreu um problema a exportar o ficheiro de " + Produto.Activo.ContagemPlural + ".", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        // mostra a janela (e activa-a, mesmo se estiver atrás de outras janelas); serve a vários eventos e pode ser chamada com null, null
        private void MostrarJanela(object sender = null, EventArgs e = null)
        {
            // Show does not undo a minimised state, so WindowState is reset to Normal.
            this.Show();
            this.WindowState = FormWindowState.Normal;
            // Activates the window through a WinApi helper, even when other windows cover it.
            WinApi.ActivarJanela(this.Handle); // o Forms não deixa, por isso usa-se a função do sistema
        }

        // clicou no balão: mostra a janela; se estava escondida e só um separador tem alertas, selecciona esse separador
        private void Balao_Clicado(object sender, EventArgs e)
        {
            // Read before MostrarJanela, which always makes the window visible.
            bool estavaVisivel = this.Visible && this.WindowState != FormWindowState.Minimized;
            this.MostrarJanela();
            if (estavaVisivel)
                return;

            // -1 means no table with an alert has been found yet.
            int indiceUnico = -1;
            for (int i = 0; i < TabelaRegistos.Activos.Count; i++)
            {
                if (TabelaRegistos.Activos[i].Alertas.Actual() == Alertas.Tipo.Nenhum)
                    continue;
                if (indiceUnico != -1)
                {
                    // A second table with an alert means there is no single tab to choose.
                    indiceUnico = -1; // há mais do que uma tabela em alerta
                    break;
                }
                indiceUnico = i;
            }
            // Alerts only on table 1 selects tab 1. Alerts on tables 0 and 2 leave the tab as it
            // was.
            if (indiceUnico >= 0)
                this.separadores.SelectedIndex = indiceUnico; // ao mudar o separador, as linhas em alerta ficam visíveis
        }

        protected override void SetVisibleCore(bool mostrar)
        {
            // Only a request to show the window is changed; hiding always goes straight through.
            if (mostrar)
            {
                // na primeira vez que fica visível pode não mostrar: depende das opções (minimizar para a bandeja, iniciar minimizado)
                if (!Iniciado)
                {
                    // With minimise to tray and start minimised, the window stays hidden. With
                    // start minimised alone, it opens minimised on the taskbar.
                    if (Opcoes.MinimizarParaBandeja)
                        mostrar = !Opcoes.IniciarMinimizado;    // se minimizar para a bandeja, mostra a janela apenas se não for minimizado no arranque
                    else if (Opcoes.IniciarMinimizado)
                        this.WindowState = FormWindowState.Minimized;
                    // Set on the first show, so later shows go through unchanged.
                    Iniciado = true;
                }

                // o formulário tem de ter um "handle" mesmo se não ficar visível (para receber mensagens do sistema)
                if (!this.IsHandleCreated)
                    this.CreateHandle();
            }
            // Even when mostrar has become false, the handle exists, so WndProc can still receive
            // the show request.
            base.SetVisibleCore(mostrar);
        }

        protected override void WndProc(ref Message message)
        {
            // When another instance sends this message, the window is shown and then the message
            // is handled as usual.
            if (message.Msg == WinApi.Message.WM_SHOWFIRSTINSTANCE) // a segunda cópia do programa pediu para mostrar a janela: mostra-a
                this.MostrarJanela();
            base.WndProc(ref message);
        }

        // Delete na tabela: remove as linhas seleccionadas
        private void TabelaVisualRegistos_KeyDown(object sender, KeyEventArgs e)
        {
            // Enabled is false when no cell is selected, so Delete does nothing then.
            if (e.KeyCode == Keys.Delete && this.remover.Enabled)
                this.Remover_Click(sender, e);
        }

        // Clicou numa célula da tabela de registos: se for uma coluna de data, não deixa editar como texto; em vez disso, coloca o selector de data em cima da célula e abre-o
        private void tabelaVisualRegistos_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Header cells (index -1) never open the picker.
            if (e.RowIndex < 0)
                return;

            if (this.registos.MostrarData(e.ColumnIndex))
            {
                // Text editing is always cancelled in date columns, even when the checks below
                // stop the picker from opening.
                e.Cancel = true; // em vez de edição de texto, mostra o selector de data
                if (!this.tabelaVisualRegistos[e.ColumnIndex, e.RowIndex].Selected)
                    return; // só abre o selector na célula seleccionada
                // A DBNull cell gets no picker.
                if (Convert.IsDBNull(this.tabelaVisualRegistos[e.ColumnIndex, e.RowIndex].Value))
                    return;

                // cria um selector de data que fica por cima da tabela, do tamanho e posição da célula
                if (this.selectorDeData == null)
                {
                    // Added to the grid's controls, so its location is in grid coordinates. Value
                    // is set and the handlers subscribed before it is first shown.
                    this.selectorDeData = new DateTimePicker();
                    this.tabelaVisualRegistos.Controls.Add(this.selectorDeData);
                    this.selectorDeData.Value = this.selectorDeData.MinDate;
                    this.selectorDeData.Format = DateTimePickerFormat.Custom;
                    this.selectorDeData.CustomFormat = Data.FormatoTexto;
                    this.selectorDeData.CloseUp += this.GridDatePicker_CloseUp;
                    // ValueChanged is raised on every platform when a day is chosen or typed; Mono's
                    // picker raises neither TextChanged nor CloseUp then, so it also goes away when it
                    // loses the focus.
                    this.selectorDeData.ValueChanged += this.GridDatePicker_ValueChanged;
                    this.selectorDeData.Leave += (a, b) => this.selectorDeData.Visible = false;
                    this.selectorDeData.Visible = false;
                }
                // With cutOverflow true, the rectangle covers only the visible part of the cell.
                Rectangle rectangulo = this.tabelaVisualRegistos.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                this.selectorDeData.Size = new Size(rectangulo.Width, rectangulo.Height);
                this.selectorDeData.Location = new Point(rectangulo.X, rectangulo.Y);
                DateTime limiteMinimo = DateTimePicker.MinimumDateTime;
                DateTime limiteMaximo = DateTimePicker.MaximumDateTime;
                // The table may narrow the range for this cell, starting from the widest range the
                // picker allows.
                this.registos.LimitesDoSelectorData(this.tabelaVisualRegistos, e.ColumnIndex, e.RowIndex, ref limiteMinimo, ref limiteMaximo);
                this.selectorDeData.MinDate = limiteMinimo;
                this.selectorDeData.MaxDate = limiteMaximo;
                Data dataActualDaCelula = (Data)this.tabelaVisualRegistos[e.ColumnIndex, e.RowIndex].Value;
                if (dataActualDaCelula.Nulo)
                    dataActualDaCelula.Dia = System.DateTime.Today;
                System.DateTime dataVisivel = dataActualDaCelula.Dia;
                if (dataVisivel > limiteMaximo) dataVisivel = limiteMaximo;
                if (dataVisivel < limiteMinimo) dataVisivel = limiteMinimo;
                // The date is clamped to the limits before being assigned. A date of 10 March with
                // a maximum of 1 March shows 1 March.
                this.selectorDeData.Value = dataVisivel;

                // abre o selector só um pouco depois, quando o clique na célula já terminou
                if (timerAbrirSelector == null)
                {
                    // Runs once, 120 ms after the last Start; each new edit restarts the count.
                    timerAbrirSelector = new Timer(); // um timer permite abrir o selector só depois do clique fechar de vez
                    timerAbrirSelector.Interval = 120;
                    timerAbrirSelector.Tick += (a, b) => { timerAbrirSelector.Stop(); if (selectorDeData != null) selectorDeData.Open(); };
                }
                timerAbrirSelector.Stop();
                // Stop before Start restarts the delay, so quick clicks open the picker only once.
                timerAbrirSelector.Start();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing components releases the timer, the tray icon and the tray menu.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, places them in the main panel and subscribes the grid, button,
        /// timer, tray and form events. BeginInit and EndInit on the grid and the suspended layouts
        /// batch all of these changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabelaVisualRegistos = new DataGridView();
            this.separadores = new SeparadoresPlanos();
            this.painelPrincipal = new Panel();
            this.ExportarTabela = new Button();
            this.zonaFiltro = new Panel();
            this.imprimir = new Button();
            this.legendaContagem = new Label();
            this.remover = new Button();
            this.adicionar = new Button();
            this.transitar = new Button();
            this.opcoes = new Button();
            this.legendaTitulo = new Label();
            this.sair = new Button();
            this.temporizador = new Timer(this.components);
            this.iconeBandeja = new NotifyIcon(this.components);
            this.menuBandeja = new ContextMenuStrip(this.components);
            this.menuBandejaMostrar = new ToolStripMenuItem();
            this.menuBandejaOpcoes = new ToolStripMenuItem();
            this.menuBandejaSair = new ToolStripMenuItem();
            this.dialogoExportar = new SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.tabelaVisualRegistos)).BeginInit();
            this.painelPrincipal.SuspendLayout();
            this.menuBandeja.SuspendLayout();
            this.SuspendLayout();
            //
            // tabelaVisualRegistos
            //
            this.tabelaVisualRegistos.AllowUserToAddRows = false;
            this.tabelaVisualRegistos.AllowUserToDeleteRows = false;
            this.tabelaVisualRegistos.AllowUserToResizeColumns = false;
            this.tabelaVisualRegistos.AllowUserToResizeRows = false;
            this.tabelaVisualRegistos.BackgroundColor = SystemColors.ButtonFace;
            this.tabelaVisualRegistos.BorderStyle = BorderStyle.None;
            this.tabelaVisualRegistos.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.tabelaVisualRegistos.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tabelaVisualRegistos.Location = new Point(8, 27);
            this.tabelaVisualRegistos.Margin = new Padding(2);
            this.tabelaVisualRegistos.Name = "tabelaVisualRegistos";
            this.tabelaVisualRegistos.RowHeadersVisible = false;
            this.tabelaVisualRegistos.RowHeadersWidth = 82;
            this.tabelaVisualRegistos.ScrollBars = ScrollBars.Vertical;
            this.tabelaVisualRegistos.Size = new Size(1256, 445);
            this.tabelaVisualRegistos.TabIndex = 1;
            this.tabelaVisualRegistos.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.tabelaVisualRegistos_CellBeginEdit);
            this.tabelaVisualRegistos.CellClick += new DataGridViewCellEventHandler(this.TabelaVisualRegistos_CliqueCelula);
            this.tabelaVisualRegistos.CellFormatting += new DataGridViewCellFormattingEventHandler(this.TabelaVisualRegistos_FormatarCelulaConsoanteAlerta);
            this.tabelaVisualRegistos.CellValueChanged += new DataGridViewCellEventHandler(this.TabelaVisualRegistos_CelulaAlterada);
            this.tabelaVisualRegistos.CurrentCellDirtyStateChanged += new EventHandler(this.TabelaVisualRegistos_CelulaSuja);
            this.tabelaVisualRegistos.RowPrePaint += new DataGridViewRowPrePaintEventHandler(this.TabelaVisualRegistos_PrePintarLinhaConsoanteAlerta);
            this.tabelaVisualRegistos.RowsAdded += new DataGridViewRowsAddedEventHandler(this.ActualizarNumeroLinhas);
            this.tabelaVisualRegistos.RowsRemoved += new DataGridViewRowsRemovedEventHandler(this.ActualizarNumeroLinhas);
            this.tabelaVisualRegistos.SelectionChanged += new EventHandler(this.ActualizarBotoesDeSelecao);
            this.tabelaVisualRegistos.KeyDown += new KeyEventHandler(this.TabelaVisualRegistos_KeyDown);
            //
            // separadores
            //
            this.separadores.Location = new Point(20, 34);
            this.separadores.Name = "separadores";
            this.separadores.SelectedIndex = 0;
            this.separadores.Size = new Size(1272, 480);
            this.separadores.TabIndex = 8;
            //
            // painelPrincipal
            //
            this.painelPrincipal.AutoSize = true;
            this.painelPrincipal.BackColor = Color.FromArgb(249, 249, 249);
            this.painelPrincipal.BorderStyle = BorderStyle.FixedSingle;
            this.painelPrincipal.Controls.Add(this.ExportarTabela);
            this.painelPrincipal.Controls.Add(this.transitar);
            this.painelPrincipal.Controls.Add(this.zonaFiltro);
            this.painelPrincipal.Controls.Add(this.imprimir);
            this.painelPrincipal.Controls.Add(this.legendaContagem);
            this.painelPrincipal.Controls.Add(this.remover);
            this.painelPrincipal.Controls.Add(this.adicionar);
            this.painelPrincipal.Controls.Add(this.opcoes);
            this.painelPrincipal.Controls.Add(this.legendaTitulo);
            this.painelPrincipal.Controls.Add(this.sair);
            this.painelPrincipal.Controls.Add(this.separadores);
            this.painelPrincipal.Location = new Point(13, 19);
            this.painelPrincipal.Margin = new Padding(2);
            this.painelPrincipal.Name = "painelPrincipal";
            this.painelPrincipal.Size = new Size(1312, 607);
            this.painelPrincipal.TabIndex = 2;
            //
            // ExportarTabela
            //
            this.ExportarTabela.Location = new Point(883, 556);
            this.ExportarTabela.Margin = new Padding(2);
            this.ExportarTabela.Name = "ExportarTabela";
            this.ExportarTabela.Size = new Size(114, 25);
            this.ExportarTabela.TabIndex = 7;
            this.ExportarTabela.Text = "Exportar Tabela...";
            this.ExportarTabela.UseVisualStyleBackColor = true;
            this.ExportarTabela.Click += new EventHandler(this.ExportarTabela_Clique);
            //
            // zonaFiltro
            //
            this.zonaFiltro.Location = new Point(20, 522);
            this.zonaFiltro.Name = "zonaFiltro";
            this.zonaFiltro.Size = new Size(1272, 23);
            this.zonaFiltro.TabIndex = 0;
            //
            // imprimir
            //
            this.imprimir.Location = new Point(1002, 556);
            this.imprimir.Name = "imprimir";
            this.imprimir.Size = new Size(90, 25);
            this.imprimir.TabIndex = 4;
            this.imprimir.Text = "Imprimir...";
            this.imprimir.UseVisualStyleBackColor = true;
            this.imprimir.Click += new EventHandler(this.Imprimir_Click);
            //
            // legendaContagem
            //
            this.legendaContagem.Location = new Point(359, 562);
            this.legendaContagem.Name = "legendaContagem";
            this.legendaContagem.Size = new Size(637, 21);
            this.legendaContagem.TabIndex = 6;
            this.legendaContagem.Text = "0 presos";
            this.legendaContagem.TextAlign = ContentAlignment.TopCenter;
            //
            // remover
            //
            this.remover.Enabled = false;
            this.remover.Location = new Point(122, 558);
            this.remover.Margin = new Padding(2);
            this.remover.Name = "remover";
            this.remover.Size = new Size(114, 25);
            this.remover.TabIndex = 3;
            this.remover.Text = "Remover";
            this.remover.UseVisualStyleBackColor = true;
            this.remover.Click += new EventHandler(this.Remover_Click);
            //
            // adicionar
            //
            this.adicionar.Location = new Point(20, 558);
            this.adicionar.Margin = new Padding(2);
            this.adicionar.Name = "adicionar";
            this.adicionar.Size = new Size(98, 25);
            this.adicionar.TabIndex = 2;
            this.adicionar.Text = "Adicionar";
            this.adicionar.UseVisualStyleBackColor = true;
            this.adicionar.Click += new EventHandler(this.Adicionar_Click);
            //
            // transitar
            //
            this.transitar.Enabled = false;
            this.transitar.Location = new Point(240, 558);
            this.transitar.Margin = new Padding(2);
            this.transitar.Name = "transitar";
            this.transitar.Size = new Size(170, 25);
            this.transitar.TabIndex = 8;
            this.transitar.Text = "Transitar para presos";
            this.transitar.UseVisualStyleBackColor = true;
            this.transitar.Click += new EventHandler(this.Transitar_Clique);
            //
            // opcoes
            //
            this.opcoes.AutoEllipsis = true;
            this.opcoes.Location = new Point(1097, 556);
            this.opcoes.Margin = new Padding(2);
            this.opcoes.Name = "opcoes";
            this.opcoes.Size = new Size(92, 25);
            this.opcoes.TabIndex = 5;
            this.opcoes.Text = "Opções...";
            this.opcoes.UseVisualStyleBackColor = true;
            this.opcoes.Click += new EventHandler(this.Opcoes_Click);
            //
            // legendaTitulo
            //
            this.legendaTitulo.Location = new Point(20, 9);
            this.legendaTitulo.Margin = new Padding(2, 0, 2, 0);
            this.legendaTitulo.Name = "legendaTitulo";
            this.legendaTitulo.Size = new Size(1208, 23);
            this.legendaTitulo.TabIndex = 2;
            this.legendaTitulo.Text = "Gestor de Arguidos";
            this.legendaTitulo.TextAlign = ContentAlignment.TopCenter;
            //
            // sair
            //
            this.sair.Location = new Point(1193, 556);
            this.sair.Margin = new Padding(2);
            this.sair.Name = "sair";
            this.sair.Size = new Size(99, 25);
            this.sair.TabIndex = 6;
            this.sair.Text = "Fechar";
            this.sair.UseVisualStyleBackColor = true;
            this.sair.Click += new EventHandler(this.Sair_Click);
            //
            // temporizador
            //
            this.temporizador.Enabled = true;
            this.temporizador.Tick += new EventHandler(this.Temporizador);
            //
            // iconeBandeja
            //
            this.iconeBandeja.ContextMenuStrip = this.menuBandeja;
            this.iconeBandeja.Visible = true;
            this.iconeBandeja.BalloonTipClicked += new EventHandler(this.Balao_Clicado);
            this.iconeBandeja.MouseDoubleClick += new MouseEventHandler(this.MostrarJanela);
            //
            // menuBandeja
            //
            this.menuBandeja.Items.AddRange(new ToolStripItem[] { this.menuBandejaMostrar, this.menuBandejaOpcoes, this.menuBandejaSair });
            this.menuBandeja.Name = "menuBandeja";
            this.menuBandeja.Size = new Size(124, 70);
            //
            // menuBandejaMostrar
            //
            this.menuBandejaMostrar.Name = "menuBandejaMostrar";
            this.menuBandejaMostrar.Size = new Size(123, 22);
            this.menuBandejaMostrar.Text = "Mostrar";
            this.menuBandejaMostrar.Click += new EventHandler(this.MostrarJanela);
            //
            // menuBandejaOpcoes
            //
            this.menuBandejaOpcoes.Name = "menuBandejaOpcoes";
            this.menuBandejaOpcoes.Size = new Size(123, 22);
            this.menuBandejaOpcoes.Text = "Opções...";
            this.menuBandejaOpcoes.TextAlign = ContentAlignment.MiddleRight;
            this.menuBandejaOpcoes.TextDirection = ToolStripTextDirection.Horizontal;
            this.menuBandejaOpcoes.Click += new EventHandler(this.Opcoes_Click);
            //
            // menuBandejaSair
            //
            this.menuBandejaSair.Name = "menuBandejaSair";
            this.menuBandejaSair.Size = new Size(123, 22);
            this.menuBandejaSair.Text = "Sair";
            this.menuBandejaSair.Click += new EventHandler(this.FecharPrograma);
            //
            // dialogoExportar
            //
            this.dialogoExportar.DefaultExt = "csv";
            this.dialogoExportar.FileName = "presos.csv";
            this.dialogoExportar.Filter = "Ficheiros CSV|*.csv";
            this.dialogoExportar.RestoreDirectory = true;
            this.dialogoExportar.Title = "Escolher ficheiro para exportar";
            //
            // JanelaPrincipal
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(208, 232, 255);
            this.ClientSize = new Size(1344, 641);
            this.Controls.Add(this.painelPrincipal);
            this.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(2);
            this.MaximizeBox = false;
            this.Name = "JanelaPrincipal";
            this.Text = "Gestor de Arguidos";
            this.FormClosing += new FormClosingEventHandler(this.JanelaPrincipal_AFechar);
            this.FormClosed += new FormClosedEventHandler(this.JanelaPrincipal_Fechado);
            this.Resize += new EventHandler(this.JanelaPrincipal_Redimensionar);
            ((System.ComponentModel.ISupportInitialize)(this.tabelaVisualRegistos)).EndInit();
            this.painelPrincipal.ResumeLayout(false);
            this.menuBandeja.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
