/*
 * Tests of the settings as Opcoes keeps them in opcoes.json through Json: every setting survives
 * a write and a read, a missing or mistyped value keeps its default, the two old files are merged,
 * the Opções dialog's OK saves what was changed in it (its holiday calendar naming the month it
 * opens on), and Definir (which that OK calls) reloads a register whose file changed,
 * recalculates alerts when their days change and writes nothing when nothing changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GestorMedidasCoaccao.Testes
{
    /// <summary>
    /// Most tests go through Opcoes.ParaJson and Opcoes.DeJson in memory. The dialog test and the
    /// Definir test read opcoes.json back from disk with Json.Ler.
    /// </summary>
    public class OpcoesTests
    {
        static string[] Feriados(Opcoes.Valores valores)
        {
            // Holidays are sorted by month, then by day, because the key puts the month before the
            // whole "dd/MM": "25/12" becomes "1225/12" and "01/05" becomes "0501/05".
            return Opcoes.Feriados.ListaParaDatas(valores.feriados.lista.ToArray()).Select(d => d.ToString("dd/MM")).OrderBy(d => d.Substring(3) + d).ToArray();
        }

        [Fact]
        public void EscreverELerDevolveTodasAsOpcoes()
        {
            Ambiente.Preparar();
            // Valores starts from the defaults, and only some of them are changed, so the
            // read-back checks changed and default values alike.
            Opcoes.Valores valores = new Opcoes.Valores();
            valores.iniciarComWindows = false;
            valores.fecharParaBandeja = false;
            valores.bandejaHorasAlerta = 5;
            valores.feriados.incluirCarnaval = false;
            valores.feriados.incluirSextaFeiraSanta = false;
            valores.feriados.lista = Opcoes.Feriados.ListaDeDatas(new[] { new DateTime(2024, 12, 25), new DateTime(2024, 5, 1) });
            valores.porProduto[0].ficheiroCSV = @"C:\dados\medidas.csv";
            valores.porProduto[0].diasAlertaAmarelo = 7;
            valores.porProduto[1].diasAlertaVermelho = 5;

            string json = Opcoes.ParaJson(valores);
            // Holidays are written as a dd/MM array, sorted, two spaces in, and followed by the
            // measures section. Line endings are made "\n" first, so the check does not depend on
            // the platform.
            Assert.Contains("\"Feriados\": [\n    \"01/05\",\n    \"25/12\"\n  ],\n  \"medidas\": {", json.Replace("\r\n", "\n"));
            Opcoes.Valores lidos = Opcoes.DeJson(json);
            // The values changed above come back changed, and the ones left alone come back as
            // their defaults.
            Assert.Equal(new object[] { false, true, true, false, 5, true, false, true, false },
                new object[] { lidos.iniciarComWindows, lidos.iniciarMinimizado, lidos.minimizarParaBandeja, lidos.fecharParaBandeja, lidos.bandejaHorasAlerta,
                    lidos.feriados.incluirPascoa, lidos.feriados.incluirCarnaval, lidos.feriados.incluirCorpoDeDeus, lidos.feriados.incluirSextaFeiraSanta });
            Assert.Equal(new[] { "01/05", "25/12" }, Feriados(lidos));
            // Three values per register: file, yellow days, red days. Measures keep a default red
            // of 3; detainees keep presos.csv and a yellow of 20.
            Assert.Equal(new object[] { @"C:\dados\medidas.csv", 7, 3, "presos.csv", 20, 5 }, lidos.porProduto.SelectMany(p => new object[] { p.ficheiroCSV, p.diasAlertaAmarelo, p.diasAlertaVermelho }));
        }

        [Fact]
        public void UmValorEmFaltaOuDoTipoErradoFicaPorOmissao()
        {
            Ambiente.Preparar();
            // Every value here has the wrong type, except 4.9, the empty file name and the empty
            // detainees array.
            Opcoes.Valores lidos = Opcoes.DeJson("{ \"IniciarMinimizado\": \"não\", \"BandejaHorasAlerta\": 4.9, \"Feriados\": \"25/12\", \"medidas\": { \"DiasAlertaAmarelo\": true, \"FicheiroCSV\": \"\" }, \"presos\": [] }");
            Assert.True(lidos.iniciarMinimizado);
            // 4.9 is taken as a number and cut to 4, not rounded and not rejected.
            Assert.Equal(4, lidos.bandejaHorasAlerta);
            // A string in place of the holiday array leaves the default list of 10.
            Assert.Equal(10, Feriados(lidos).Length);
            // An empty file name falls back to medidas.csv, and an array in place of the detainees
            // section leaves all of its defaults.
            Assert.Equal(new object[] { "medidas.csv", 10, "presos.csv", 20 }, lidos.porProduto.SelectMany(p => new object[] { p.ficheiroCSV, p.diasAlertaAmarelo }));
            // o que não é um objecto JSON faz pedir as opções de novo
            Assert.ThrowsAny<Exception>(() => Opcoes.DeJson("[1, 2]"));
            Assert.ThrowsAny<Exception>(() => Opcoes.DeJson("{ \"IniciarMinimizado\": "));
        }

        [Fact]
        public void MigrarJuntaOsFicheirosAntigosDeMedidasEDePresos()
        {
            Ambiente.Preparar();
            // The first text is the old measures file, the second the old detainees file.
            Opcoes.Valores valores = Opcoes.MigrarDeAntigos(
                "{ \"IniciarComWindows\": false, \"BandejaHorasAlerta\": 6, \"Feriados\": [\"25/12\", \"13/06\"], \"FicheiroCSV\": \"velho-m.csv\", \"DiasAlertaAmarelo\": 12, \"DiasAlertaVermelho\": 4 }",
                "{ \"IniciarComWindows\": true, \"BandejaHorasAlerta\": 1, \"Feriados\": [\"24/06\", \"25/12\"], \"FicheiroCSV\": \"velho-p.csv\", \"DiasAlertaAmarelo\": 30, \"DiasAlertaVermelho\": 9 }");
            // Where the two disagree, shared settings come from the measures file.
            Assert.False(valores.iniciarComWindows);
            Assert.Equal(6, valores.bandejaHorasAlerta);
            // Holidays are the union of both lists, and 25/12 appears only once.
            Assert.Equal(new[] { "13/06", "24/06", "25/12" }, Feriados(valores));
            // Each register keeps the file and alert days from its own old file.
            Assert.Equal(new object[] { "velho-m.csv", 12, 4, "velho-p.csv", 30, 9 }, valores.porProduto.SelectMany(p => new object[] { p.ficheiroCSV, p.diasAlertaAmarelo, p.diasAlertaVermelho }));
        }

        [Fact]
        public void OOkDoDialogoDeOpcoesGuardaOQueNeleSeMudou()
        {
            Ambiente.Preparar();
            // With opcoes.json deleted, the file can only exist afterwards if OK writes it.
            File.Delete("opcoes.json");
            using (JanelaOpcoes janela = Ambiente.Mostrar(new JanelaOpcoes()))
            {
                // The dialog opens showing the current values.
                Assert.Equal("presos.csv", Ambiente.Controlo<TextBox>(janela, "textoFicheiroPresos").Text);
                Ambiente.Controlo<NumericUpDown>(janela, "numeroAlertaAmareloPresos").Value = 30;
                Ambiente.Controlo<CheckBox>(janela, "checkFecharParaBandeja").Checked = false;
                Ambiente.Controlo<Button>(janela, "botaoOK").PerformClick();
                Assert.Equal(DialogResult.OK, janela.DialogResult);
            }
            Dictionary<string, object> dados = Json.Ler(File.ReadAllText("opcoes.json"));
            Assert.Equal(false, dados["FecharParaBandeja"]);
            // Json.Ler returns whole numbers as long, hence 30L.
            Assert.Equal(30L, ((Dictionary<string, object>)dados["presos"])["DiasAlertaAmarelo"]);
            // OK also applies the value to the live register, not only to the file.
            Assert.Equal(30, Ambiente.Presos.DiasAlertaAmarelo.DiasTotais());

            // a legenda do calendário de feriados diz o mês em que ele abre
            using (CalendarioFeriados calendario = new CalendarioFeriados())
                Assert.Equal(new CultureInfo("pt-PT").DateTimeFormat.GetMonthName(calendario.SelectionStart.Month), calendario.Controls["legendaMes"].Text, ignoreCase: true);
        }

        [Fact]
        public void DefinirRecarregaOFicheiroMudadoRecalculaOsAlertasEGuardaSoSeMudou()
        {
            Ambiente.Preparar(presos: "Arguido,Processo,Data Libertação\nEva,2/20,01/02/2027\n");
            // A second file, holding Rui with a release 30 days away.
            File.WriteAllText("outros.csv", "Arguido,Processo,Data Libertação\nRui,5/21," + Ambiente.Dia(30) + "\n");
            // An unsaved change to the file that is about to be replaced.
            Ambiente.Presos.Tabela.Rows[0]["Processo"] = "3/20";

            // The detainees register is pointed at outros.csv; its pending change is saved to
            // presos.csv before outros.csv is loaded.
            Ambiente.Definir(ficheiros: new[] { "medidas.csv", "outros.csv" });
            Assert.Contains("Eva,3/20", File.ReadAllText("presos.csv"));
            Assert.Equal("Rui", Ambiente.Presos.Tabela.Rows.Cast<System.Data.DataRow>().Single()["Arguido"]);
            // The new file name is stored in the detainees' section of opcoes.json.
            Dictionary<string, object> seccao = (Dictionary<string, object>)Json.Ler(File.ReadAllText("opcoes.json"))["presos"];
            Assert.Equal("outros.csv", seccao["FicheiroCSV"]);

            // a 30 dias não está em alerta com 20 dias de aviso; com 40 fica amarelo
            Assert.Equal(Alertas.Tipo.Nenhum, Ambiente.Presos.Alertas.Actual());
            // The second entry is the detainees' yellow warning: 40 is more than the 30 days left,
            // so Rui turns yellow.
            Ambiente.Definir(diasAmarelos: new[] { 10, 40 });
            Assert.Equal(Alertas.Tipo.Amarelo, Ambiente.Presos.Alertas.Actual());

            File.Delete("opcoes.json");
            Ambiente.Definir();
            // A Definir call with nothing changed does not recreate opcoes.json.
            Assert.False(File.Exists("opcoes.json"));
        }
    }
}
