/*
 * The coercive-measure table defines nine columns: the defendant, case and court that it shares
 * by name with the detainee table, the measure and the phase chosen from lists, the application
 * and last review dates, and two computed dates that raise the alerts, the next review and the
 * measure's end. The next review falls three months after the last review, or after the
 * application while there is none; the end falls after the application by the longest duration
 * of the phase. Loading and saving go through TabelaRegistos' CSV helpers, by header name and
 * sorted by the measure's end.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace GestorMedidasCoaccao
{
  public class TabelaMedidas : TabelaRegistos
  {
    /// <summary>
    /// Positions of the columns, in the order of the Criar calls. ProdutoMedidas.AvisoBalao reads
    /// a row's defendant, case and dates through them.
    /// </summary>
    public enum Indices { Arguido = 0, Processo, Juizo, Medida, Fase, DataAplicacao, UltimaRevisao, ProximaRevisao, Extincao }

    // a revisão da medida privativa da liberdade é obrigatória de três em três meses
    static readonly Prazo PrazoRevisao = new Prazo(0, 3, 0);
    static readonly string[] Fases = { "Inquérito", "Instrução", "Julgamento", "Recurso" };
    // prazos máximos da medida em cada fase, pela ordem de Fases
    static readonly Prazo[] PrazosFases = { new Prazo(0, 4, 0), new Prazo(0, 8, 0), new Prazo(1, 2, 0), new Prazo(1, 6, 0) };

    public TabelaMedidas(Produto produto) : base(produto) { }
    protected override Alertas CriarAlertas() { return new AlertasMedidas(this); }

    protected override void CriarColunas()
    {
      Criar("Arguido", Coluna.Tipo.TextoLongo, Coluna.Propriedades.Filtravel);
      Criar("Processo", Coluna.Tipo.TextoMedio, Coluna.Propriedades.Filtravel);
      Criar("Juízo", Coluna.Tipo.TextoCurto, Coluna.Propriedades.Filtravel);
      Criar("Medida", Coluna.Tipo.Multiplo, Coluna.Propriedades.Nenhuma, new[] { "Prisão Preventiva", "Obrigação de Permanência na Habitação" });
      Criar("Fase", Coluna.Tipo.Multiplo, Coluna.Propriedades.Nenhuma, Fases);
      Criar("Data Aplicação", Coluna.Tipo.Data);
      Criar("Última Revisão", Coluna.Tipo.Data, Coluna.Propriedades.ComLimiteMinimo, "Data Aplicação");
      Criar("Próxima Revisão", Coluna.Tipo.DataLonga, Coluna.Propriedades.SoLeitura | Coluna.Propriedades.AlertaRevisao);
      Criar("Extinção", Coluna.Tipo.DataLonga, Coluna.Propriedades.SoLeitura | Coluna.Propriedades.AlertaPrisao);
      Tabela.Columns.AddRange(GerarColunasDados());
      PrepararOrdenacaoPorData();
    }

    // data vazia no formato da coluna
    Data DataVazia(int indice) { return new Data(FormatoData(indice)); }

    public override void Adicionar()
    {
      // textos e escolhas vazios; cada coluna de data tem uma data vazia para o selector de datas
      object[] valores = new object[Quantidade];
      for (int i = 0; i < Quantidade; i++)
        if (EData(i)) valores[i] = DataVazia(i);
      Tabela.Rows.Add(valores);
    }

    public override void RecalcularLinha(DataRow linha)
    {
      Data aplicacao = linha[(int)Indices.DataAplicacao] as Data;
      Data revisao = linha[(int)Indices.UltimaRevisao] as Data;
      int fase = Array.IndexOf(Fases, linha[(int)Indices.Fase] as string);
      DefinirDataCalculada(linha, (int)Indices.ProximaRevisao, (revisao != null && !revisao.Nulo) ? revisao : aplicacao, PrazoRevisao);
      DefinirDataCalculada(linha, (int)Indices.Extincao, aplicacao, fase == -1 ? null : PrazosFases[fase]);
      DefinirChavesData(linha);
      Alertas.Calcular(linha);
    }

    void DefinirDataCalculada(DataRow linha, int indice, Data inicio, Prazo prazo)
    {
      // sem data de início ou sem prazo, a data calculada fica vazia (sem alerta).
      Data nova = DataVazia(indice);
      if (inicio != null && !inicio.Nulo && (object)prazo != null) nova.Dia = Prazo.AdicionarAData(inicio.Dia, prazo);
      // só escreve uma data diferente, para que uma linha carregada sem mudanças fique sem mudanças
      Data actual = linha[indice] as Data;
      if (actual == null || actual.Nulo != nova.Nulo || actual.Dia != nova.Dia) linha[indice] = nova;
    }

    public override void RecalcularTudo()
    {
      foreach (DataRow r in Tabela.Rows) RecalcularLinha(r);
    }
    public override void Recalcular() { RecalcularTudo(); }

    protected override bool CarregarDeFicheiro()
    {
      // cada coluna é encontrada pelo seu nome, e as datas lidas no formato da coluna
      string[][] nomesNoFicheiro = colunas.Select(c => new[] { c.nome }).ToArray();
      return CarregarCSV(nomesNoFicheiro, (campos, mapa) =>
      {
        object[] valores = new object[Quantidade];
        for (int i = 0; i < Quantidade; i++)
        {
          string texto = Campo(campos, mapa[i]);
          // uma escolha vazia fica sem valor, como numa linha nova (o texto vazio não está na lista)
          if (EData(i)) valores[i] = new Data(texto, FormatoData(i));
          else if (texto != "" || !MultiplosValores(i)) valores[i] = texto;
        }
        return valores;
      });
    }

    public override bool GuardarEmFicheiro() { return GuardarTabela(Tabela, FicheiroCSV); }

    public override bool GuardarTabela(DataTable tabela, string ficheiro) { return GuardarCSV(tabela, ficheiro, (int)Indices.Extincao); }

    public override void LimitesDoSelectorData(DataGridView tabela, int indiceColuna, int indiceLinha, ref DateTime minimo, ref DateTime maximo)
    {
      minimo = DateTimePicker.MinimumDateTime;
      maximo = DateTimePicker.MaximumDateTime;
      // a data não pode ser anterior à da coluna que a limita (a revisão não vem antes da aplicação)
      int indiceLimite = IndiceLimiteMinimo(indiceColuna);
      if (indiceLimite == -1) return;
      Data limite = tabela[indiceLimite, indiceLinha].Value as Data;
      if (limite != null && !limite.Nulo) minimo = limite.Dia;
    }
  }
}
