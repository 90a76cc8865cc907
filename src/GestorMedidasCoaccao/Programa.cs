/*
 * Holds fixed program settings: the window title, the options file name, the startup registry name
 * with earlier names to migrate, and BandejaHorasAlerta.
 */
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
    }
}
