/*
 * Two product profiles, one for coercive measures and one for detainees, fill in the shared base
 * settings in their constructors: display names, the default file, labels and the yellow and red
 * alert windows in days. Each profile picks the table type it creates. Each profile also turns the
 * alert counts held by the table's Alertas object into text. AvisoBalao builds a multi-line
 * balloon message that goes from expired to red to yellow, and sets haVermelho when anything
 * expired or red is present. DicaToolTip describes only the single level that Actual reports.
 */
using System.Windows.Forms;
using System.Data;
using CSVParser;

namespace GestorMedidasCoaccao
{
  public class ProdutoMedidas : Produto
  {
    public ProdutoMedidas()
    {
      Nome = "Gestor de Medidas de Coacção";
      NomeSeparador = "Medidas de Coacção";
      Chave = "medidas";
      FicheiroCSVporDefeito = "medidas.csv";
      // By default a measure or review raises a yellow warning within 10 days of its end and a red
      // one within 3 days.
      DiasAlertaAmarelo = 10;
      DiasAlertaVermelho = 3;
      LegendaFicheiro = "Localização do ficheiro que contém as medidas coactivas:";
      LegendaAlertaVermelho = "Alerta urgente quando a medida/revisão terminar em menos de";
      LegendaAlertaAmarelo = "Avisar quando a medida/revisão terminar em menos de";
      TituloDialogoFicheiro = "Escolher ficheiro que contém medidas de coacção";
      ExportarBase = "medidas";
      ContagemInicial = "prisões";
      ContagemUnico = "medida coactiva";
      ContagemPlural = "medidas coactivas";
      TituloImpressao = "Medidas de Coacção";   
      TransitoDestino = "presos";
    }

    /// <summary>
    /// Each profile builds its own table type, and the measures profile builds a TabelaMedidas.
    /// </summary>
    public override TabelaRegistos CriarTabela() { return new TabelaMedidas(this); }

    public override string AvisoBalao(TabelaRegistos registos, out bool haVermelho)
    {
      // The cast requires the table's alerts to be an AlertasMedidas instance; any other alert
      // type throws InvalidCastException here.
      AlertasMedidas alertas = (AlertasMedidas)registos.Alertas;
      string aviso = "";
      haVermelho = false;

      // The blocks run in this order: expired measures, expired reviews, red measures, red
      // reviews, yellow measures, yellow reviews. Every non-empty block adds one line.
      int expiradas = alertas.Contagem(AlertasMedidas.Acto.Prisao, Alertas.Tipo.Expirado);
      if (expiradas > 0)
      {
        // Each block adds a newline only when text already exists, so the message never starts
        // with an empty line.
        if (aviso != "") aviso += "\n";
        haVermelho = true;
        if (expiradas == 1)
        {
          // When exactly one row matches, the message names it, reading the case, the defendant
          // and the end date from its columns. When several rows match, only the count is given.
          DataRow m = alertas.PrimeiraLinha(AlertasMedidas.Acto.Prisao, Alertas.Tipo.Expirado);
          aviso += "A medida coactiva do processo " + m[(int)TabelaMedidas.Indices.Processo].ToString() + ", relativa ao arguido " + m[(int)TabelaMedidas.Indices.Arguido].ToString() + ", expirou em " + m[(int)TabelaMedidas.Indices.Extincao].ToString() + "!";
        }
        else aviso += expiradas + " medidas coactivas já expiraram!";
      }
      int expiradasrevisao = alertas.Contagem(AlertasMedidas.Acto.Revisao, Alertas.Tipo.Expirado);
      if (expiradasrevisao > 0)
      {
        if (aviso != "") aviso += "\n";
        haVermelho = true;
        if (expiradasrevisao == 1)
        {
          DataRow m = alertas.PrimeiraLinha(AlertasMedidas.Acto.Revisao, Alertas.Tipo.Expirado);
          // A review's date comes from ProximaRevisao, whereas the measure's own end date comes
          // from Extincao.
          aviso += "A revisão da medida coactiva do processo " + m[(int)TabelaMedidas.Indices.Processo].ToString() + ", relativa ao arguido " + m[(int)TabelaMedidas.Indices.Arguido].ToString() + ", expirou em " + m[(int)TabelaMedidas.Indices.ProximaRevisao].ToString() + "!";
        }
        else aviso += expiradasrevisao.ToString() + " revisões já expiraram!";
      }

      // Only the expired and red blocks set haVermelho, while the yellow blocks never do, so the
      // caller can tell an urgent summary from a plain notice.
      int vermelhas = alertas.Contagem(AlertasMedidas.Acto.Prisao, Alertas.Tipo.Vermelho);
      if (vermelhas > 0)
      {
        if (aviso != "") aviso += "\n";
        haVermelho = true;
        if (vermelhas == 1)
        {
          DataRow m = alertas.PrimeiraLinha(AlertasMedidas.Acto.Prisao, Alertas.Tipo.Vermelho);
          aviso += "A medida coactiva do processo " + m[(int)TabelaMedidas.Indices.Processo].ToString() + ", relativa ao arguido " + m[(int)TabelaMedidas.Indices.Arguido].ToString() + ", termina em " + m[(int)TabelaMedidas.Indices.Extincao].ToString() + ".";
        }
        else aviso += vermelhas + " medidas coactivas terminam em menos de " + registos.DiasAlertaVermelho.DiasTotais().ToString() + " dias.";
      }
      int vermelhasrevisao = alertas.Contagem(AlertasMedidas.Acto.Revisao, Alertas.Tipo.Vermelho);
      if (vermelhasrevisao > 0)
      {
        if (aviso != "") aviso += "\n";
        haVermelho = true;
        if (vermelhasrevisao == 1)
        {
          DataRow m = alertas.PrimeiraLinha(AlertasMedidas.Acto.Revisao, Alertas.Tipo.Vermelho);
          aviso += "A revisão da medida coactiva do processo " + m[(int)TabelaMedidas.Indices.Processo].ToString() + ", relativa ao arguido " + m[(int)TabelaMedidas.Indices.Arguido].ToString() + ", termina em " + m[(int)TabelaMedidas.Indices.ProximaRevisao].ToString() + ".";
        }
        else aviso += vermelhasrevisao.ToString() + " medidas coactivas precisam de ser revistas em menos de " + registos.DiasAlertaVermelho.DiasTotais().ToString() + " dias.";
      }
      int amarelas = alertas.Contagem(AlertasMedidas.Acto.Prisao, Alertas.Tipo.Amarelo);
      if (amarelas > 0)
      {
        if (aviso != "") aviso += "\n";
        // A yellow entry gives only a count with a singular or plural noun. For example, 2 rows
        // with a 10-day window give "A medida coactiva de 2 processos expira em menos de 10 dias."
        aviso += "A medida coactiva de " + amarelas.ToString() + (amarelas > 1 ? " processos " : " processo ") + "expira em menos de " + registos.DiasAlertaAmarelo.DiasTotais().ToString() + " dias.";
      }
      int amarelasrevisao = alertas.Contagem(AlertasMedidas.Acto.Revisao, Alertas.Tipo.Amarelo);
      if (amarelasrevisao > 0)
      {
        if (aviso != "") aviso += "\n";
        aviso += "A medida coactiva de " + amarelasrevisao.ToString() + (amarelasrevisao > 1 ? " processos " : " processo ") + "tem que ser revista em menos de " + registos.DiasAlertaAmarelo.DiasTotais().ToString() + " dias.";
      }
      return aviso;
    }

    public override string DicaToolTip(TabelaRegistos registos)
    {
      AlertasMedidas alertas = (AlertasMedidas)registos.Alertas;
      // The tooltip covers only the level that Actual returns, and Nenhum gives an empty string.
      Alertas.Tipo tipo = alertas.Actual();
      if (tipo == Alertas.Tipo.Nenhum) return "";
      string dica = "";
      int contpr = alertas.Contagem(AlertasMedidas.Acto.Prisao, tipo);
      int contrev = alertas.Contagem(AlertasMedidas.Acto.Revisao, tipo);
      // The measure and review counts are joined with "e" only when both are positive. For
      // example, 1 measure and 2 reviews at Vermelho with a 3-day window produce "1 medida e 2
      // revisões expiram nos próximos 3 dias".
      if (contpr > 0) dica += contpr.ToString() + (contpr == 1 ? " medida " : " medidas ") + (contrev > 0 ? "e " : "");
      if (contrev > 0) dica += contrev.ToString() + (contrev == 1 ? " revisão " : " revisões ");
      if (tipo == Alertas.Tipo.Expirado) dica += ((contpr + contrev) == 1 ? "já se encontra expirada!" : "já se encontram expiradas!");
      else dica += ((contpr + contrev) == 1 ? "expira" : "expiram") + " nos próximos " + (tipo == Alertas.Tipo.Vermelho ? registos.DiasAlertaVermelho.DiasTotais().ToString() : registos.DiasAlertaAmarelo.DiasTotais().ToString()) + " dias";
      return dica;
    }
  }

  public class ProdutoPresos : Produto
  {
    public ProdutoPresos()
    {
      Nome = "Gestor de Presos";
      NomeSeparador = "Presos";
      Chave = "presos";
      FicheiroCSVporDefeito = "presos.csv";
      // The detainees profile uses wider windows, with yellow at 20 days and red at 8.
      DiasAlertaAmarelo = 20;
      DiasAlertaVermelho = 8;
      LegendaFicheiro = "Localização do ficheiro que contém os presos:";
      LegendaAlertaVermelho = "Alerta urgente quando a libertação ocorrer em menos de";
      LegendaAlertaAmarelo = "Avisar quando a libertação ocorrer em menos de";
      TituloDialogoFicheiro = "Escolher ficheiro que contém os presos";
      ExportarBase = "presos";
      ContagemInicial = "presos";
      ContagemUnico = "preso";
      ContagemPlural = "presos";      
      TituloImpressao = "Presos";
    }

    public override TabelaRegistos CriarTabela() { return new TabelaPresos(this); }

    public override string AvisoBalao(TabelaRegistos registos, out bool haVermelho)
    {
      string aviso = "";
      haVermelho = false;

      // Detainees have a single alerting date, so the base overloads that take no act are used.
      int expiradas = registos.Alertas.Contagem(Alertas.Tipo.Expirado);
      if (expiradas > 0)
      {
        haVermelho = true;
        if (expiradas == 1)
        {
          DataRow m = registos.Alertas.PrimeiraLinha(Alertas.Tipo.Expirado);
          aviso += "A libertação de " + m[(int)TabelaPresos.Indices.Arguido].ToString() + ", do processo " + m[(int)TabelaPresos.Indices.Processo].ToString() + ", estava marcada para " + m[(int)TabelaPresos.Indices.DataLibertacao].ToString() + " e ainda não foi cumprida!";
        }
        else aviso += expiradas + " presos têm a data de libertação ultrapassada!";
      }
      int vermelhas = registos.Alertas.Contagem(Alertas.Tipo.Vermelho);
      if (vermelhas > 0)
      {
        // Whenever at least one red release exists, the newline guard runs and haVermelho is set.
        if (aviso != "") aviso += "\n"; haVermelho = true;
        if (vermelhas == 1)
        {
          DataRow m = registos.Alertas.PrimeiraLinha(Alertas.Tipo.Vermelho);
          aviso += "A libertação de " + m[(int)TabelaPresos.Indices.Arguido].ToString() + ", do processo " + m[(int)TabelaPresos.Indices.Processo].ToString() + ", está marcada para " + m[(int)TabelaPresos.Indices.DataLibertacao].ToString() + ".";
        }
        else aviso += vermelhas + " libertações estão marcadas para menos de " + registos.DiasAlertaVermelho.DiasTotais().ToString() + " dias.";
      }
      int amarelas = registos.Alertas.Contagem(Alertas.Tipo.Amarelo);
      if (amarelas > 0)
      {
        if (aviso != "") aviso += "\n";
        // For example, 3 yellow rows with a 20-day window give "A libertação de 3 presos
        // aproxima-se: menos de 20 dias."
        aviso += "A libertação de " + amarelas.ToString() + (amarelas > 1 ? " presos " : " preso ") + "aproxima-se: menos de " + registos.DiasAlertaAmarelo.DiasTotais().ToString() + " dias.";
      }
      return aviso;
    }

    public override string DicaToolTip(TabelaRegistos registos)
    {
      Alertas.Tipo tipo = registos.Alertas.Actual();
      if (tipo == Alertas.Tipo.Nenhum) return "";
      int cont = registos.Alertas.Contagem(tipo);
      // For example, 1 row at Vermelho with an 8-day window gives "1 preso tem a libertação
      // marcada para menos de 8 dias".
      string dica = cont.ToString() + (cont == 1 ? " preso " : " presos ") + (cont == 1 ? "tem" : "têm") + " a libertação ";
      if (tipo == Alertas.Tipo.Expirado) dica += "ultrapassada!";
      else dica += "marcada para menos de " + (tipo == Alertas.Tipo.Vermelho ? registos.DiasAlertaVermelho.DiasTotais().ToString() : registos.DiasAlertaAmarelo.DiasTotais().ToString()) + " dias";
      return dica;
    }
  }
}
