/*
 * Abstract description of a kind of record the program manages. Subclasses fill in the labels,
 * default CSV file, alert thresholds and texts through the protected setters, and supply the
 * table, balloon and tooltip builders. A static list holds the registered kinds, and the first one
 * registered acts as the active product.
 */
using System.Collections.Generic;

namespace GestorMedidasCoaccao
{
    public abstract class Produto
    {
        /// <summary>
        /// Created lazily by either Registar or Activos, so reading Activos before any registration
        /// gives an empty list.
        /// </summary>
        private static List<Produto> activos;

        public string Nome { get; protected set; }
        public string NomeSeparador { get; protected set; }
        public string Chave { get; protected set; }
        // Ficheiro CSV por defeito.
        public string FicheiroCSVporDefeito { get; protected set; }

        // Dias de antecedência para alertas.
        public int DiasAlertaAmarelo { get; protected set; }
        public int DiasAlertaVermelho { get; protected set; }

        public string LegendaFicheiro { get; protected set; }
        public string LegendaAlertaVermelho { get; protected set; }
        public string LegendaAlertaAmarelo { get; protected set; }

        public string TituloDialogoFicheiro { get; protected set; }

        public string ExportarBase { get; protected set; }

        public string ContagemInicial { get; protected set; }
        public string ContagemUnico { get; protected set; }
        public string ContagemPlural { get; protected set; }

        public string TituloImpressao { get; protected set; }

        public string TransitoDestino { get; protected set; }

        /// <summary>
        /// Appends in call order, so repeated calls accumulate and the same product can appear
        /// twice.
        /// </summary>
        public static void Registar(params Produto[] produtos)
        {
            if (activos == null)
            {
                activos = new List<Produto>();
            }
            activos.AddRange(produtos);
        }

        public static List<Produto> Activos
        {
            get
            {
                if (activos == null)
                {
                    activos = new List<Produto>();
                }
                return activos;
            }
        }

        // Devolve o primeiro produto registado.
        public static Produto Activo
        {
            // Needs at least one registered product; on an empty list, indexing element 0 throws
            // ArgumentOutOfRangeException.
            get { return Activos[0]; }
        }

        // Devolve a tabela específica deste produto.
        public abstract TabelaRegistos CriarTabela();

        // Composição dos "balões" de alerta.
        public abstract string AvisoBalao(TabelaRegistos registos, out bool haVermelho);

        // Composição dos "tooltips" dos ícones.
        public abstract string DicaToolTip(TabelaRegistos registos);
    }
}
