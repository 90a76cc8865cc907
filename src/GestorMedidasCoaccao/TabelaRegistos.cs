/*
 * Defines an abstract base for record tables, where a subclass supplies columns, loading, saving
 * and recalculation. The base holds a DataTable plus a list of column descriptions whose order
 * matches the DataTable's column order. Those descriptions drive the DataTable columns, grid
 * columns with proportional widths, alert-column numbering and the index lookup helpers. A static
 * registry of active tables lets all tables be saved, recalculated or asked for their worst alert
 * together. Inicializar must run after construction, and for each date column a hidden DateTime
 * key column is kept in step through a RowChanged handler so rows can be ordered by date. The CSV
 * reading and writing that the subclasses share lives here too.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CSVParser;

namespace GestorMedidasCoaccao {
    public abstract class TabelaRegistos {
        abstract public void Recalcular();
        abstract public void RecalcularLinha(DataRow linha);
        abstract public void RecalcularTudo();

        public Alertas Alertas { get; private set; }
        abstract public void Adicionar();

        public Produto Produto { get; private set; }
        public string FicheiroCSV { get; set; }
        public Prazo DiasAlertaAmarelo { get; set; }
        public Prazo DiasAlertaVermelho { get; set; }
        public string FicheiroProtegido { get; protected set; }

        /// <summary>
        /// Shared by every instance in the program; Registar appends without checking for
        /// duplicates, so a table registered twice is saved and recalculated twice.
        /// </summary>
        private static readonly List<TabelaRegistos> activos = new List<TabelaRegistos>();
        public static List<TabelaRegistos> Activos{ get { return activos; } }
        /// <summary>
        /// The first registered table, or null when none has been registered yet.
        /// </summary>
        public static TabelaRegistos Activo { get {
                if (activos.Count <= 0)
                    return null;
                return activos[0];
            } }

        public static void Registar(TabelaRegistos tabela)
        { activos.Add(tabela); }

        /// <summary>
        /// The bool result of each save is discarded, and every registered table is attempted in
        /// turn.
        /// </summary>
        public static void GuardarTodas() {
            foreach (TabelaRegistos tabela in activos)
                tabela.GuardarEmFicheiro();
        }

        public static void RecalcularTodas() {
            foreach (TabelaRegistos tabela in activos)
                tabela.RecalcularTudo();
        }

        /// <summary>
        /// Keeps the lowest Alertas.Tipo value seen, starting from Nenhum, so lower enum values
        /// rank as more severe; with no registered tables the result is Nenhum.
        /// </summary>
        public static Alertas.Tipo PiorAlerta() {
            Alertas.Tipo pior = Alertas.Tipo.Nenhum;
            foreach (TabelaRegistos tabela in activos) {
                Alertas.Tipo actual = tabela.Alertas.Actual();
                if (actual < pior) pior = actual;
            }
            return pior;
        }

        public DataTable Tabela = new DataTable();

        abstract public bool GuardarEmFicheiro();
        abstract public bool GuardarTabela(DataTable tabela, string ficheiro);
        abstract protected void CriarColunas();
        abstract protected bool CarregarDeFicheiro();

        internal readonly List<Coluna> colunas = new List<Coluna>();
        /// <summary>
        /// Default relative widths indexed by the integer value of Coluna.Tipo; they are read when
        /// each column is created, so DefinirTamanhos only affects columns created after it is
        /// called.
        /// </summary>
        private float[] tamanhos = { 25, 10, 4, 12, 7, 15, 6 };
        /// <summary>
        /// Sum of the widths of all created columns, used as the denominator when grid widths are
        /// shared out.
        /// </summary>
        private float tamanhoTotal = 0;
        /// <summary>
        /// Set by Remover and never cleared in this class.
        /// </summary>
        protected bool LinhasRemovidas = false;

        /// <summary>
        /// CriarAlertas is virtual and called here, so an override runs before the derived
        /// constructor body has set any of its own fields.
        /// </summary>
        protected TabelaRegistos(Produto produto) {
            Produto = produto;
            FicheiroCSV = produto.FicheiroCSVporDefeito;
            DiasAlertaAmarelo = new Prazo(produto.DiasAlertaAmarelo);
            DiasAlertaVermelho = new Prazo(produto.DiasAlertaVermelho);
            Alertas = CriarAlertas();
        }

        virtual protected Alertas CriarAlertas() { return new Alertas(this); }

        public void DefinirTamanhos(float[] novosTamanhos) {
            tamanhos = novosTamanhos;
        }

        protected Coluna Criar(string nome, Coluna.Tipo tipo, Coluna.Propriedades propriedades = Coluna.Propriedades.Nenhuma, string[] dados = null) {
            // A type whose integer value lies past the array uses the last entry; with the
            // defaults, type 2 gets 4 and a type numbered 9 gets 6.
            float largura = (int)tipo < tamanhos.Length ? tamanhos[(int)tipo] : tamanhos[tamanhos.Length - 1];
            Coluna coluna = new Coluna(nome, tipo, largura, propriedades, dados);
            colunas.Add(coluna);
            tamanhoTotal += largura;
            return coluna;
        }

        protected Coluna Criar(string nome, Coluna.Tipo tipo, Coluna.Propriedades propriedades, string dados) {
            return Criar(nome, tipo, propriedades, new[] { dados });
        }

        public int Quantidade { get { return colunas.Count; } }

        /// <summary>
        /// Produces one DataColumn per column description in the same order, which the index-based
        /// helpers and ChaveDataDe rely on.
        /// </summary>
        public DataColumn[] GerarColunasDados() {
            DataColumn[] resultado = new DataColumn[colunas.Count];
            for (int i = 0; i < colunas.Count; i++)
                resultado[i] = new DataColumn(colunas[i].nome, Coluna.TipoDeDados(colunas[i].tipo));
            return resultado;
        }

        /// <summary>
        /// True only for date columns without the SoLeitura flag.
        /// </summary>
        public bool MostrarData(int indice) {
            if (indice < 0 || indice >= colunas.Count)
                return false;

            Coluna coluna = colunas[indice];
            return
                Coluna.EData(coluna.tipo) &&
                !coluna.propriedades.HasFlag(Coluna.Propriedades.SoLeitura);
        }

        public bool MultiplosValores(int indice) {
            if (indice < 0 || indice >= colunas.Count)
                return false;
            return colunas[indice].tipo == Coluna.Tipo.Multiplo;
        }
        public bool ComAlerta(int indice) { return TemPropriedade(indice, Coluna.Propriedades.ComAlerta); }
        public bool AnulaAlerta(int indice) { return TemPropriedade(indice, Coluna.Propriedades.AnulaAlerta); }

        public bool EVerificacao(int indice) {
            if (indice < 0 || indice >= colunas.Count)
                return false;
            return colunas[indice].tipo == Coluna.Tipo.Verificacao;
        }

        /// <summary>
        /// Name of the hidden DateTime column holding the sort key for the date column at indice;
        /// there is no range check here.
        /// </summary>
        public string NomeChaveOrdenacao(int indice) {
            return colunas[indice].nome + " (ordem)";
        }

        public int IndiceComPropriedade(Coluna.Propriedades propriedade) {
            for (int i = 0; i < colunas.Count; i++)
                if (colunas[i].propriedades.HasFlag(propriedade))
                    return i;
            return -1;
        }

        /// <summary>
        /// The column's first dados entry names its lower-bound column; -1 is returned if the
        /// column is not a date, lacks ComLimiteMinimo, names nothing, names an unknown column, or
        /// names a non-date column.
        /// </summary>
        public int IndiceLimiteMinimo(int indice) {
            if (indice < 0 || indice >= colunas.Count)
                return -1;

            Coluna coluna = colunas[indice];
            if (!Coluna.EData(coluna.tipo) ||
                !coluna.propriedades.HasFlag(Coluna.Propriedades.ComLimiteMinimo) ||
                coluna.dados[0] == "")
                return -1;

            int indiceRelacionada = IndiceColunaPorNome(coluna.dados[0]);
            if (indiceRelacionada == -1)
                return -1;

            if (!Coluna.EData(colunas[indiceRelacionada].tipo))
                return -1;

            return indiceRelacionada;
        }

        /// <summary>
        /// A column counts as an alert act when it has any of ComAlerta, AlertaRevisao or
        /// AlertaPrisao.
        /// </summary>
        private static bool GeraAlerta(Coluna coluna) {
            return
                coluna.propriedades.HasFlag(Coluna.Propriedades.ComAlerta) ||
                coluna.propriedades.HasFlag(Coluna.Propriedades.AlertaRevisao) ||
                coluna.propriedades.HasFlag(Coluna.Propriedades.AlertaPrisao);
        }

        public int QuantidadeActosAlerta { get {
                int quantidade = 0;
                foreach (Coluna coluna in colunas)
                    if (GeraAlerta(coluna))
                        quantidade++;
                return quantidade;
            } }

        /// <summary>
        /// Numbers alert columns from zero in column order; with alert columns at indices 2, 5 and
        /// 7, column 5 is act 1, and a non-alert column gives -1.
        /// </summary>
        public int ActoDeColuna(int indice) {
            if (indice < 0 || indice >= colunas.Count || !GeraAlerta(colunas[indice]))
                return -1;
            int acto = 0;
            for (int i = 0; i < indice; i++)
                if (GeraAlerta(colunas[i])) acto++;
            return acto;
        }

        /// <summary>
        /// Inverse of ActoDeColuna: with the same layout act 2 maps to column 7, and an act past
        /// the last alert column gives -1.
        /// </summary>
        public int ColunaDeActo(int acto) {
            if (acto < 0) return -1;
            int contagem = 0;
            for (int i = 0; i < colunas.Count; i++)
                if (GeraAlerta(colunas[i])) {
                    if (contagem == acto) return i;
                    contagem++;
                }
            return -1;
        }

        public string[] Filtraveis() {
            List<string> resultado = new List<string>();

            foreach (Coluna coluna in colunas)
                if (coluna.propriedades.HasFlag(Coluna.Propriedades.Filtravel))
                    resultado.Add(coluna.nome);

            return resultado.ToArray();
        }

        /// <summary>
        /// The form a date column's values take: DataLonga columns get Longo; every other date type
        /// gets Curto.
        /// </summary>
        internal Data.Formato FormatoData(int indice) {
            return colunas[indice].tipo == Coluna.Tipo.DataLonga ? Data.Formato.Longo : Data.Formato.Curto;
        }

        public bool EData(int indice) {
            if (indice < 0 || indice >= colunas.Count)
                return false;

            return Coluna.EData(colunas[indice].tipo);
        }

        private bool TemPropriedade(int indice, Coluna.Propriedades propriedade) {
            if (indice < 0 || indice >= colunas.Count)
                return false;
            return colunas[indice].propriedades.HasFlag(propriedade);
        }

        private int IndiceColunaPorNome(string nome) {
            if (nome == null)
                return -1;

            for (int i = 0; i < colunas.Count; i++)
                if (colunas[i].nome == nome)
                    return i;

            return -1;
        }

        /// <summary>
        /// Indices of the date columns that have a key column, filled once by
        /// PrepararOrdenacaoPorData.
        /// </summary>
        private readonly List<int> indicesChavesData = new List<int>();

        public IList<string> ChavesData { get {
                List<string> resultado = new List<string>();
                foreach (int indice in indicesChavesData)
                    resultado.Add(NomeChaveOrdenacao(indice));
                return resultado;
            } }
        virtual public bool TemChavesData { get { return indicesChavesData.Count > 0; } }
        virtual public string NomeColunaChaveData { get { return indicesChavesData.Count > 0 ? NomeChaveOrdenacao(indicesChavesData[0]) : null; } }

        public string NomeChaveOrdenacaoPara(int indice) {
            if (!indicesChavesData.Contains(indice)) return null;
            return NomeChaveOrdenacao(indice);
        }

        /// <summary>
        /// The early return means the RowChanged handler is subscribed only once. Key columns are
        /// appended to Tabela, so the data columns should already be there for row indices to line
        /// up with colunas.
        /// </summary>
        protected void PrepararOrdenacaoPorData() {
            if (indicesChavesData.Count > 0)
                return;

            for (int i = 0; i < colunas.Count; i++)
                if (Coluna.EData(colunas[i].tipo)) {
                    string nomeChave = NomeChaveOrdenacao(i);
                    if (!Tabela.Columns.Contains(nomeChave))
                        Tabela.Columns.Add(nomeChave, typeof(DateTime));
                    indicesChavesData.Add(i);
                }

            // Keeps keys current when rows are added or edited; writing a key inside this handler
            // raises RowChanged again, which DefinirChavesData stops by skipping unchanged values.
            Tabela.RowChanged += delegate (object sender, DataRowChangeEventArgs e) {
                if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
                    DefinirChavesData(e.Row);
            };
        }

        /// <summary>
        /// A null Data, a non-Data value or an empty Data (Nulo) all give DBNull, so such rows have
        /// no sort key.
        /// </summary>
        private object ChaveDataDe(DataRow linha, int indice) {
            Data data = linha[indice] as Data;
            return (data != null && !data.Nulo) ? (object)data.Dia : DBNull.Value;
        }

        protected void DefinirChavesData(DataRow linha) {
            foreach (int indice in indicesChavesData) {
                string nomeChave = NomeChaveOrdenacao(indice);
                if (!linha.Table.Columns.Contains(nomeChave))
                    continue;
                object valor = ChaveDataDe(linha, indice);
                object actual = linha[nomeChave];
                // Reference equality catches the shared DBNull instance, while boxed DateTime
                // values differ by reference, hence the value comparison below. Without these
                // skips, every write would re-enter through RowChanged without end.
                if (actual == valor)
                    continue;
                if (actual == DBNull.Value && valor == DBNull.Value)
                    continue;
                if (actual is DateTime && valor is DateTime && (DateTime)actual == (DateTime)valor)
                    continue;
                linha[nomeChave] = valor;
            }
        }

        virtual public void RecomputarChavesData() {
            foreach (DataRow linha in Tabela.Rows)
                DefinirChavesData(linha);
        }

        /// <summary>
        /// Columns must exist before anything is loaded into them, so CriarColunas runs first.
        /// </summary>
        public void Inicializar() {
            CriarColunas();
            Recarregar();
        }

        /// <summary>
        /// Alerts and rows are cleared before loading so entries from a previous load do not
        /// remain; an empty or unreadable file still leaves one blank row, and all rows are
        /// recalculated afterwards.
        /// </summary>
        public void Recarregar() {
            Alertas.Limpar();
            Tabela.Rows.Clear();
            CarregarDeFicheiro();
            if (Tabela.Rows.Count == 0)
                Adicionar();
            RecalcularTudo();
        }

        /// <summary>
        /// Each row's alerts are dropped with it; as in Recarregar, the table is never left with
        /// zero rows.
        /// </summary>
        public void Remover(DataRow[] linhas) {
            foreach (DataRow linha in linhas) {
                Tabela.Rows.Remove(linha);
                Alertas.Remover(linha);
                LinhasRemovidas = true;
            }
            if (Tabela.Rows.Count == 0)
                Adicionar();
        }

        /// <summary>
        /// Rows are copied by column name; columns missing from the source, null or DBNull values
        /// and empty Data values leave the new row's defaults.
        /// </summary>
        public int TransitarPara(TabelaRegistos destino, DataRow[] linhas) {
            int transitados = 0;
            foreach (DataRow linha in linhas) {
                destino.Adicionar();
                // Relies on Adicionar appending its row at the end of the destination table.
                DataRow nova = destino.Tabela.Rows[destino.Tabela.Rows.Count - 1];
                for (int col = 0; col < destino.colunas.Count; col++) {
                    string nome = destino.colunas[col].nome;
                    if (!Tabela.Columns.Contains(nome))
                        continue;
                    object valor = linha[nome];
                    if (valor is Data) {
                        Data data = (Data)valor;
                        if (!data.Nulo)
                            nova[col] = new Data(data.Dia, data.formato);
                    }
                    else if (valor != null && valor != DBNull.Value)
                        nova[col] = valor;
                }
                // Colunas de destino sem valor utilizável (p.ex. novas no destino) ficam a hoje
                for (int col = 0; col < destino.colunas.Count; col++)
                    if (Coluna.EData(destino.colunas[col].tipo)) {
                        Data atual = nova[col] as Data;
                        if (atual == null || atual.Nulo) {
                            nova[col] = new Data(DateTime.Today, destino.FormatoData(col));
                        }
                    }
                destino.RecalcularLinha(nova);
                transitados++;
            }
            // Source rows are removed only after all copies exist; if that empties the source,
            // Remover adds a blank row there. The returned count always equals linhas.Length.
            Remover(linhas);
            destino.RecomputarChavesData();
            return transitados;
        }

        /// <summary>
        /// Reads FicheiroCSV for CarregarDeFicheiro: criarLinha turns each record after the header
        /// into a row's values, given the map from table columns to file columns.
        /// </summary>
        protected bool CarregarCSV(string[][] nomesNoFicheiro, Func<string[], int[], object[]> criarLinha) {
            try {
                Reader leitor = new Reader();
                string texto = System.IO.File.ReadAllText(FicheiroCSV);
                int[] mapa = null;
                List<object[]> linhas = new List<object[]>();
                int contador = 0;
                foreach (string[] campos in leitor.Read(texto)) {
                    // The first record is the header and decides which file column feeds each table column.
                    // A header that contains none of the known names aborts the load.
                    if (contador == 0) {
                        mapa = MapearColunas(nomesNoFicheiro, campos);
                        if (mapa == null) return ProtegerFalha();
                        contador++; continue;
                    }
                    // Empty records are skipped without producing a row.
                    if (campos.Length == 0) { contador++; continue; }
                    linhas.Add(criarLinha(campos, mapa));
                    contador++;
                }
                // Rows are added only after the whole file has been parsed. AcceptChanges then marks them
                // unchanged, so a save right after loading writes nothing.
                foreach (object[] l in linhas) Tabela.Rows.Add(l);
                Tabela.AcceptChanges();
                LinhasRemovidas = false;
                return true;
            }
            catch (Exception) { return ProtegerFalha(); }
        }

        /// <summary>
        /// nomesNoFicheiro holds the accepted header names of each column, in column order; the
        /// first name found wins.
        /// </summary>
        private int[] MapearColunas(string[][] nomesNoFicheiro, string[] cabecalho) {
            // Every slot starts at -1. The map is rejected only when no expected name appears at all.
            // For example, a header of {"Processo","Y"} maps Processo to 0, leaves the other slots at
            // -1, and is still accepted.
            int[] mapa = new int[Quantidade];
            bool encontrou = false;
            for (int i = 0; i < Quantidade; i++) {
                mapa[i] = -1;
                if (cabecalho == null) continue;
                foreach (string nome in nomesNoFicheiro[i]) {
                    // Array.IndexOf compares whole strings exactly, so a name that differs only in case or
                    // surrounding spaces does not match.
                    int idx = Array.IndexOf(cabecalho, nome);
                    if (idx != -1) { mapa[i] = idx; encontrou = true; break; }
                }
            }
            return encontrou ? mapa : null;
        }

        protected static string Campo(string[] linha, int indice) {
            // A negative index means the column is unmapped, and an index past the end means the record
            // is shorter than the header.
            if (indice < 0 || indice >= linha.Length) return "";
            return linha[indice];
        }

        static string TextoDaCelula(object celula) {
            // o "visto" é exportado como texto reconhecível na leitura
            if (celula is bool) return ((bool)celula) ? "Visto" : "";
            // Any cell that is not a bool is written with ToString, so a DBNull cell becomes empty text.
            return celula.ToString();
        }

        /// <summary>
        /// Writes tabela to ficheiro for GuardarTabela, with its rows sorted by the date column at
        /// indiceOrdenacao.
        /// </summary>
        protected bool GuardarCSV(DataTable tabela, string ficheiro, int indiceOrdenacao) {
            try {
                // A table with no columns, or with no pending changes and no removed rows, is not written,
                // so a false result can also mean there was nothing to save.
                if (tabela.Columns.Count == 0) return false;
                if (tabela.GetChanges() == null && !LinhasRemovidas) return false;

                // Filter and sort are changed on a copy, which leaves the caller's table and its view
                // untouched.
                DataTable t = tabela.Copy();
                t.DefaultView.RowFilter = null;
                string chaveOrdenacao = NomeChaveOrdenacao(indiceOrdenacao);
                // ordem das colunas continua a mesma, exceto para as colunas temporárias de ordenação que são removidas no fim
                string[] nomeColunas = t.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(n => n != chaveOrdenacao && !ChavesData.Contains(n)).ToArray();
                // Sorting uses the hidden key column when it exists and otherwise falls back to the
                // visible date column.
                if (t.Columns.Contains(chaveOrdenacao)) t.DefaultView.Sort = "[" + chaveOrdenacao + "] ASC";
                else t.DefaultView.Sort = "[" + t.Columns[indiceOrdenacao].ColumnName + "] ASC";
                // DefaultView.ToTable cria uma tabela já ordenada e sem as colunas extra de ordenação, com as colunas na ordem indicada e as linhas da view atual
                DataTable vencimentos = t.DefaultView.ToTable(false, nomeColunas);
                Writer escritor = new Writer();
                // The header row repeats the table's column names, which are the first accepted names in
                // nomesNoFicheiro, so the next load can map them.
                escritor.AddRow(vencimentos.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray());
                foreach (DataRow linha in vencimentos.Rows) {
                    escritor.AddRow(Array.ConvertAll(linha.ItemArray, TextoDaCelula));
                }
                string texto = escritor.Write();
                // The file is written as UTF-8 with a byte-order mark.
                System.IO.File.WriteAllText(ficheiro, texto, new UTF8Encoding(true));
                // Changes are accepted on the original only after a successful write, so a second save
                // straight afterwards returns false. An export writes another table, so the register's
                // removed rows are still to be saved.
                tabela.AcceptChanges();
                if (tabela == Tabela) LinhasRemovidas = false;
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Records the backup path only when Backup.Proteger reports success, and always returns
        /// false.
        /// </summary>
        protected bool ProtegerFalha() {
            if (Backup.Proteger(FicheiroCSV))
                FicheiroProtegido = FicheiroCSV + ".bak";
            return false;
        }

        public virtual void FormatarCelulaData(DataGridView tabela, DataGridViewCellFormattingEventArgs e, DataGridViewCellStyle estiloOriginalColuna) { }
        public virtual void LimitesDoSelectorData(DataGridView tabela, int indiceColuna, int indiceLinha, ref DateTime minimo, ref DateTime maximo) { }

        public DataGridViewColumn[] GerarColunasGrid(int tamanho) {
            DataGridViewColumn[] colunasGrid = new DataGridViewColumn[colunas.Count];
            for (int i = 0; i < colunas.Count; i++) {
                Coluna coluna = colunas[i];
                // A Multiplo column without dados falls through to a plain text box column.
                if (coluna.tipo == Coluna.Tipo.Multiplo && coluna.dados != null) {
                    DataGridViewComboBoxColumn combo = new DataGridViewComboBoxColumn();
                    combo.Items.AddRange(coluna.dados);
                    combo.AutoComplete = true;
                    colunasGrid[i] = combo;
                } else if (coluna.tipo == Coluna.Tipo.Verificacao) {
                    DataGridViewCheckBoxColumn caixa = new DataGridViewCheckBoxColumn();
                    caixa.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    colunasGrid[i] = caixa;
                } else
                    colunasGrid[i] = new DataGridViewTextBoxColumn();
                colunasGrid[i].Name = coluna.nome;
                colunasGrid[i].DataPropertyName = coluna.nome;
                // Shares tamanho out in proportion to each column's width; with tamanho 1000,
                // width 25 and a total of 100 the column gets 250, and truncation can leave the
                // sum slightly under tamanho.
                colunasGrid[i].Width = (int)(tamanho * (coluna.tamanho / tamanhoTotal));
                // Date cells carry Data objects, so the grid is told their value type.
                if (Coluna.EData(coluna.tipo))
                    colunasGrid[i].ValueType = typeof(Data);
                if (coluna.propriedades.HasFlag(Coluna.Propriedades.SoLeitura))
                    colunasGrid[i].ReadOnly = true;
            }
            return colunasGrid;
        }
    }
}
