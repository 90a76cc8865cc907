/*
 * The detainee table defines five columns and loads them from a CSV file by matching header names,
 * some of which have accepted alternatives. It writes rows back sorted by release date and
 * controls how release-date cells look and which dates the picker allows. Loading gathers every
 * parsed row before adding any of them, so a parse failure adds no rows. Saving works on a copy
 * and then accepts changes on the original. LinhasRemovidas makes a save happen even when rows
 * were only deleted.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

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
      // An unmapped column or a record shorter than the header yields empty text through Campo.
      return CarregarCSV(nomesNoFicheiro, (campos, mapa) => new object[] {
        Campo(campos, mapa[(int)Indices.Arguido]),
        Campo(campos, mapa[(int)Indices.Processo]),
        Campo(campos, mapa[(int)Indices.Juizo]),
        NovoData(Campo(campos, mapa[(int)Indices.DataLibertacao])),
        LerVerificacao(Campo(campos, mapa[(int)Indices.MandadosEmitidos]))
      });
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

    public override bool GuardarEmFicheiro() { return GuardarTabela(Tabela, FicheiroCSV); }

    public override bool GuardarTabela(DataTable tabela, string ficheiro) { return GuardarCSV(tabela, ficheiro, (int)Indices.DataLibertacao); }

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
