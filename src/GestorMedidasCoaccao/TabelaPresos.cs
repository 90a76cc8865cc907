/*
 * The detainee table defines five columns and loads them from a CSV file by matching header names,
 * some of which have accepted alternatives. It writes rows back sorted by release date and
 * controls how release-date cells look and which dates the picker allows. Loading gathers every
 * parsed row before adding any of them, so a parse failure adds no rows. Saving works on a copy
 * and then accepts changes on the original. LinhasRemovidas makes a save happen even when rows
 * were only deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using System.Text;
using CSVParser;

namespace GestorMedidasCoaccao
{
  public class TabelaPresos : TabelaRegistos
  {
    /// <summary>
    /// These positions index both the table columns and the header map. They must follow the order
    /// of the Criar calls and of nomesNoFicheiro.
    /// </summary>
    public enum Indices { Arguido = 0, Processo, Juizo, DataLibertacao, MandadosEmitidos }
    public TabelaPresos(Produto produto) : base(produto) { }
    public override void RecalcularLinha(DataRow linha) { RecalcularAlertas(linha); }
    public override void RecalcularTudo() { RecalcularAlertas(); }
    public override void Adicionar()
    {
      // A new row gets empty text fields, a Data built with the long format, and Mandados
      // unchecked.
      Tabela.Rows.Add(null, null, null, new Data(Data.Formato.Longo), false);
    }
    public void RecalcularAlertas(DataRow linha)
    {
      // Updating one row refreshes that row's date keys before its alerts are computed, whereas
      // the whole-table path only recomputes alerts.
      DefinirChavesData(linha);
      Alertas.Calcular(linha);
    }
    public void RecalcularAlertas()
    {
      foreach (DataRow r in Tabela.Rows) Alertas.Calcular(r);
    }
    public override void Recalcular() { RecalcularAlertas(); }
    protected override void CriarColunas()
    {
      Criar("Arguido", Coluna.Tipo.TextoLongo, Coluna.Propriedades.Filtravel);
      Criar("Processo", Coluna.Tipo.TextoMedio, Coluna.Propriedades.Filtravel);
      Criar("Juízo", Coluna.Tipo.TextoCurto, Coluna.Propriedades.Filtravel);
      Criar("Data Libertação", Coluna.Tipo.DataLonga, Coluna.Propriedades.ComAlerta);
      Criar("Mandados Emitidos", Coluna.Tipo.Verificacao, Coluna.Propriedades.AnulaAlerta);
      Tabela.Columns.AddRange(GerarColunasDados());
      PrepararOrdenacaoPorData();
    }




    /// <summary>
    /// These are the accepted header names for each column, in Indices order. The first name found
    /// wins, so a file headed "Extinção" or "Data Aplicação" still fills the release date.
    /// </summary>
    static readonly string[][] nomesNoFicheiro = new string[][] {
      new string[] { "Arguido" },
      new string[] { "Processo" },
      new string[] { "Juízo" },
      new string[] { "Data Libertação", "Extinção", "Data Aplicação" },
      new string[] { "Mandados Emitidos" }
    };

    protected override bool CarregarDeFicheiro()
    {
      try
      {
        Reader leitor = new Reader();
        string texto = System.IO.File.ReadAllText(FicheiroCSV);
        int[] mapa = null;
        List<object[]> linhas = new List<object[]>();
        int contador = 0;
        foreach (string[] campos in leitor.Read(texto))
        {
          // The first record is the header and decides which file column feeds each table column.
          // A header that contains none of the known names aborts the load.
          if (contador == 0)
          {
            mapa = MapearColunas(campos);
            if (mapa == null) return ProtegerFalha();
            contador++; continue;
          }
          // Empty records are skipped without producing a row.
          if (campos.Length == 0) { contador++; continue; }
          // An unmapped column or a record shorter than the header yields empty text through
          // Campo.
          linhas.Add(new object[] {
            Campo(campos, mapa[(int)Indices.Arguido]),
            Campo(campos, mapa[(int)Indices.Processo]),
            Campo(campos, mapa[(int)Indices.Juizo]),
            NovoData(Campo(campos, mapa[(int)Indices.DataLibertacao])),
            LerVerificacao(Campo(campos, mapa[(int)Indices.MandadosEmitidos]))
          });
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

    int[] MapearColunas(string[] cabecalho)
    {
      // Every slot starts at -1. The map is rejected only when no expected name appears at all.
      // For example, a header of {"Processo","Y"} maps Processo to 0, leaves the other slots at
      // -1, and is still accepted.
      int[] mapa = new int[Quantidade];
      bool encontrou = false;
      for (int i = 0; i < Quantidade; i++)
      {
        mapa[i] = -1;
        if (cabecalho == null) continue;
        foreach (string nome in nomesNoFicheiro[i])
        {
          // Array.IndexOf compares whole strings exactly, so a name that differs only in case or
          // surrounding spaces does not match.
          int idx = Array.IndexOf(cabecalho, nome);
          if (idx != -1) { mapa[i] = idx; encontrou = true; break; }
        }
      }
      return encontrou ? mapa : null;
    }

    string Campo(string[] linha, int indice)
    {
      // A negative index means the column is unmapped, and an index past the end means the record
      // is shorter than the header.
      if (indice < 0 || indice >= linha.Length) return "";
      return linha[indice];
    }

    Data NovoData(string texto) { return new Data(texto, Data.Formato.Longo); }

    bool LerVerificacao(string texto)
    {
      // tolerante: aceita vários formatos do "visto"
      texto = (texto ?? "").Trim();
      // After trimming, the words are compared ignoring case. "1" must match exactly, and any
      // other text, including empty or null, reads as unchecked.
      return texto.Equals("Visto", StringComparison.OrdinalIgnoreCase)
          || texto.Equals("True", StringComparison.OrdinalIgnoreCase)
          || texto.Equals("Sim", StringComparison.OrdinalIgnoreCase)
          || texto.Equals("X", StringComparison.OrdinalIgnoreCase)
          || texto == "1";
    }

    static string TextoDaCelula(object celula)
    {
      // o "visto" é exportado como texto reconhecível na leitura
      if (celula is bool) return ((bool)celula) ? "Visto" : "";
      // Any cell that is not a bool is written with ToString, so a DBNull cell becomes empty text.
      return celula.ToString();
    }

    public override bool GuardarEmFicheiro() { return GuardarTabela(Tabela, FicheiroCSV); }

    public override bool GuardarTabela(DataTable tabela, string ficheiro)
    {
      try
      {
        // A table with no columns, or with no pending changes and no removed rows, is not written,
        // so a false result can also mean there was nothing to save.
        if (tabela.Columns.Count == 0) return false;
        if (tabela.GetChanges() == null && !LinhasRemovidas) return false;

        // Filter and sort are changed on a copy, which leaves the caller's table and its view
        // untouched.
        DataTable t = tabela.Copy();
        t.DefaultView.RowFilter = null;
        string chaveLibertacao = NomeChaveOrdenacao((int)Indices.DataLibertacao);
        // ordem das colunas continua a mesma, exceto para as colunas temporárias de ordenação que são removidas no fim
        string[] nomeColunas = t.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(n => n != chaveLibertacao && !ChavesData.Contains(n)).ToArray();
        // Sorting uses the hidden key column when it exists and otherwise falls back to the
        // visible release-date column.
        if (t.Columns.Contains(chaveLibertacao)) t.DefaultView.Sort = "[" + chaveLibertacao + "] ASC";
        else t.DefaultView.Sort = "[" + t.Columns[(int)Indices.DataLibertacao].ColumnName + "] ASC";
        // DefaultView.ToTable cria uma tabela já ordenada e sem as colunas extra de ordenação, com as colunas na ordem indicada e as linhas da view atual
        DataTable vencimentos = t.DefaultView.ToTable(false, nomeColunas);
        Writer escritor = new Writer();
        // The header row repeats the table's column names, which are the first accepted names in
        // nomesNoFicheiro, so the next load can map them.
        escritor.AddRow(vencimentos.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToArray());
        foreach (DataRow linha in vencimentos.Rows)
        {
          escritor.AddRow(Array.ConvertAll(linha.ItemArray, TextoDaCelula));
        }
        string texto = escritor.Write();
        // The file is written as UTF-8 with a byte-order mark.
        System.IO.File.WriteAllText(ficheiro, texto, new UTF8Encoding(true));
        // Changes are accepted on the original only after a successful write, so a second save
        // straight afterwards returns false.
        tabela.AcceptChanges();
        LinhasRemovidas = false;
        return true;
      }
      catch (Exception) { return false; }
    }

    public override void FormatarCelulaData(DataGridView tabela, DataGridViewCellFormattingEventArgs e, DataGridViewCellStyle estiloOriginalColuna)
    {
      // Only the release-date column is styled. An empty date gets a light grey background, and a
      // filled one is reset to the column's original colour whenever the two differ.
      if (e.ColumnIndex != (int)Indices.DataLibertacao) return;
      if (Convert.IsDBNull(tabela[e.ColumnIndex, e.RowIndex].Value))
      {
        e.CellStyle.BackColor = Color.LightGray;
      }
      else if (e.CellStyle.BackColor != estiloOriginalColuna.BackColor) e.CellStyle.BackColor = estiloOriginalColuna.BackColor;
    }

    public override void LimitesDoSelectorData(DataGridView tabela, int indiceColuna, int indiceLinha, ref DateTime minimo, ref DateTime maximo)
    {
      // as datas dos presos não impõem limites ao selector de datas
      minimo = DateTimePicker.MinimumDateTime;
      maximo = DateTimePicker.MaximumDateTime;
    }
  }
}
