/*
 * Holds fixed program settings: the window title, the options file name, the startup registry name
 * with earlier names to migrate, and BandejaHorasAlerta. Main starts the program: one copy only,
 * then the products and their tables, the options, and the main window.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace GestorMedidasCoaccao
{
    // Constantes gerais do programa.
    public static class Programa
    {
        public const string Titulo = "Gestor de Arguidos";
        public const string FicheiroOpcoes = "opcoes.json";
        public const string NomeRegisto = "Gestor de Arguidos";

        // Nomes antigos no registo de inicialização (para migração).
        public static readonly string[] NomesRegistoAntigos = new string[]
        {
            "Gestor de Medidas de Coacção",
            "Gestor de Presos"
        };

        public const int BandejaHorasAlerta = 3;

        [STAThread]
        static void Main()
        {
            // Só corre uma cópia: a segunda pede à primeira que mostre a janela e termina.
            bool primeiraCopia;
            using (Mutex copiaUnica = new Mutex(true, Titulo, out primeiraCopia))
            {
                if (!primeiraCopia)
                {
                    WinApi.PostMessage(WinApi.HWND_BROADCAST, WinApi.Message.WM_SHOWFIRSTINSTANCE, IntPtr.Zero, IntPtr.Zero);
                    return;
                }
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // As medidas primeiro: são o produto activo e a primeira linha das opções.
                Produto.Registar(new ProdutoMedidas(), new ProdutoPresos());
                // As tabelas têm de existir antes das opções, que as mostram e podem recarregar.
                foreach (Produto produto in Produto.Activos)
                {
                    TabelaRegistos tabela = produto.CriarTabela();
                    TabelaRegistos.Registar(tabela);
                    tabela.Inicializar();
                }
                if (!Opcoes.Inicializar())
                    return;
                // Carrega os ficheiros indicados nas opções.
                Opcoes.AplicarNasTabelas();
                foreach (TabelaRegistos tabela in TabelaRegistos.Activos)
                    tabela.Recarregar();

                Application.Run(new JanelaPrincipal());
            }
        }
    }
}
