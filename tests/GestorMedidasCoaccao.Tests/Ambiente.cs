/*
 * Shared set-up for the tests: each test prepares the program the way Main does (products
 * registered, each product's table created, registered and initialised, the options read from an
 * opcoes.json, the tables reloaded) in a folder of its own. The program keeps its state in
 * statics, so the tests do not run in parallel.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GestorMedidasCoaccao.Testes
{
    static class Ambiente
    {
        public static void Preparar(string medidas = null, string presos = null, Action<Opcoes.Valores> opcoes = null)
        {
            string pasta = Path.Combine(Path.GetTempPath(), "gestor-testes-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            Environment.CurrentDirectory = pasta;
            if (medidas != null) File.WriteAllText("medidas.csv", medidas);
            if (presos != null) File.WriteAllText("presos.csv", presos);
            // a chave Run que todo o Windows tem (o registo do Mono começa sem ela)
            Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").Close();

            Produto.Activos.Clear();
            TabelaRegistos.Activos.Clear();
            Produto.Registar(new ProdutoMedidas(), new ProdutoPresos());
            foreach (Produto produto in Produto.Activos)
            {
                TabelaRegistos tabela = produto.CriarTabela();
                TabelaRegistos.Registar(tabela);
                tabela.Inicializar();
            }
            Opcoes.Valores valores = new Opcoes.Valores();
            valores.iniciarComWindows = false;
            valores.iniciarMinimizado = false;
            if (opcoes != null) opcoes(valores);
            File.WriteAllText("opcoes.json", Opcoes.ParaJson(valores));
            Assert.True(Opcoes.Inicializar());
            Opcoes.AplicarNasTabelas();
            foreach (TabelaRegistos tabela in TabelaRegistos.Activos)
                tabela.Recarregar();
        }

        public static TabelaMedidas Medidas { get { return (TabelaMedidas)TabelaRegistos.Activos[0]; } }
        public static TabelaPresos Presos { get { return (TabelaPresos)TabelaRegistos.Activos[1]; } }

        // dd/MM/yyyy de hoje mais (ou menos) meses e dias
        public static string Dia(int dias, int meses = 0)
        {
            return DateTime.Today.AddMonths(meses).AddDays(dias).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        // Opcoes.Definir como o OK das Opções o chama, com os valores actuais menos os indicados
        public static void Definir(bool? fecharParaBandeja = null, string[] ficheiros = null, int[] diasAmarelos = null)
        {
            Opcoes.Definir(Opcoes.IniciarComWindows, Opcoes.IniciarMinimizado, Opcoes.MinimizarParaBandeja, fecharParaBandeja ?? Opcoes.FecharParaBandeja,
                Opcoes.BandejaHorasAlerta, Opcoes.IncluirPascoa, Opcoes.IncluirCarnaval, Opcoes.IncluirCorpoDeDeus, Opcoes.IncluirSextaFeiraSanta,
                Opcoes.ListaFeriados,
                ficheiros ?? TabelaRegistos.Activos.Select(t => t.FicheiroCSV).ToArray(),
                diasAmarelos ?? TabelaRegistos.Activos.Select(t => t.DiasAlertaAmarelo.DiasTotais()).ToArray(),
                TabelaRegistos.Activos.Select(t => t.DiasAlertaVermelho.DiasTotais()).ToArray());
        }

        public static T Controlo<T>(Form janela, string nome) where T : Control
        {
            return (T)janela.Controls.Find(nome, true).Single();
        }

        // mostra a janela e deixa-a desenhar-se
        public static T Mostrar<T>(T janela) where T : Form
        {
            janela.Show();
            Esperar();
            return janela;
        }

        public static void Esperar()
        {
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }
    }
}
