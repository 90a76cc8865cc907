/*
 * Classifies table rows by deadline urgency and keeps them in per-alert sets, so counts, a sample
 * alerting row and the overall worst alert can be read without rescanning the table. Each alert
 * act has a date column given by TabelaRegistos.ColunaDeActo. A row's date before today is
 * expired; otherwise its Prazo from today is checked against the table's red, then yellow, limits.
 * A true AnulaAlerta cell cancels all of a row's alerts. Calcular must be called after a row's
 * data changes, and Remover when the row goes, to keep the sets current.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GestorMedidasCoaccao
{
    /** Representa os alertas (expirados e a expirar) para uma tabela de dados. */
    public class Alertas
    {
        /// <summary>
        /// Lower values are more urgent: Actual, CalcularTipo and ObterTipo keep the smallest value
        /// found, and the first three values double as the first index of the conjuntos array.
        /// </summary>
        public enum Tipo
        {
            Expirado = 0,
            Vermelho = 1,
            Amarelo = 2,
            Nenhum = 3
        }

        /// <summary>
        /// Labels indexed by the Tipo value, so their order must follow the enum.
        /// </summary>
        private static readonly String[] texto = {
            "expirado", "vermelho", "amarelo", "normal"
        };

        private readonly TabelaRegistos registos;

        /** Conjuntos de linhas em cada alerta 
          * Cada acto de alerta tem um conjunto de linhas para cada tipo de alerta. */
        private HashSet<DataRow>[,] conjuntos = null;

        public Alertas(TabelaRegistos registos)
        {
            this.registos = registos;
        }

        /// <summary>
        /// Builds the sets on first use: one per urgent type (Nenhum has none) times the number of
        /// alert acts, with at least one act so the array is never empty. The size is taken once;
        /// later changes to QuantidadeActosAlerta do not resize it.
        /// </summary>
        private HashSet<DataRow>[,] Conjuntos()
        {
            if (conjuntos == null) 
            {
                int qAlertas = Math.Max(1, registos.QuantidadeActosAlerta);
                this.conjuntos = new HashSet<DataRow>[(int)Tipo.Nenhum, qAlertas];
                for (int tipo = 0; tipo < (int)Tipo.Nenhum; tipo++)
                {
                    for (int acto = 0; acto < qAlertas; acto++)
                    {
                        conjuntos[tipo, acto] = new HashSet<DataRow>();
                    }
                }
            }
            return conjuntos;
        }

        private int QuantidadeActos { get { return Conjuntos().GetLength(1); } }

        /** Obtém o tipo de alerta mais urgente que tem linhas marcadas. */
        public Tipo Actual()
        {
            // Scanning types in the outer loop returns the most urgent type present in any act;
            // one yellow row in act 0 and one expired row in act 1 gives Expirado.
            for (int tipo = 0; tipo < (int)Tipo.Nenhum; tipo++)
            {
                for (int acto = 0; acto < QuantidadeActos; acto++)
                {
                    if (Conjuntos()[tipo, acto].Count > 0) return (Tipo)tipo;
                }
            }
            return Tipo.Nenhum;
        }

        public static String ToString(Tipo alerta) { return texto[(int)alerta]; }

        /** Recalcula os alertas de uma linha da tabela */
        public void Calcular(DataRow linha)
        {
            bool anulado = AlertaAnulado(linha);
            for (int acto = 0; acto < QuantidadeActos; acto++)
            {
                // A cancelled row gets Nenhum for every act, which removes it from all sets.
                Alterar(linha, acto, anulado ? Tipo.Nenhum : CalcularActo(linha, acto));
            }
        }

        /** Calcula o tipo de alerta mais urgente. */
        public Tipo CalcularTipo(DataRow linha)
        {
            // Works from the row's current data without reading or changing the sets, unlike
            // ObterTipo.
            if (AlertaAnulado(linha)) return Tipo.Nenhum;
            Tipo resultado = Tipo.Nenhum;
            for (int acto = 0; acto < QuantidadeActos; acto++)
            {
                Tipo tipo = CalcularActo(linha, acto);
                if (tipo < resultado) resultado = tipo;
            }
            return resultado;
        }

        /** Para um acto, que tipo de alerta mostra esta linha.
          * Não verifica se esta anulando o alerta. */
        private Tipo CalcularActo(DataRow linha, int acto)
        {
            int indice = registos.ColunaDeActo(acto);
            // A missing act column, a DBNull cell or a Data marked Nulo means no alert.
            if (indice == -1 || linha.IsNull(indice) || ((Data)linha[indice]).Nulo) return Tipo.Nenhum;
            DateTime dia = ((Data) linha[indice]).Dia;
            Prazo prazo = new Prazo(DateTime.Today, dia);

            // Past dates are caught first, so the red and yellow limits only apply from today on;
            // red is tested before yellow so the tighter limit wins when both hold.
            if (dia < DateTime.Today) return Tipo.Expirado;
            else if (prazo <= registos.DiasAlertaVermelho) return Tipo.Vermelho;
            else if (prazo <= registos.DiasAlertaAmarelo) return Tipo.Amarelo;
            else return Tipo.Nenhum;
        }

        public bool AlertaAnulado(DataRow linha)
        {
            int indice = registos.IndiceComPropriedade(Coluna.Propriedades.AnulaAlerta);
            // No cancel column or an empty cell leaves alerts active; otherwise the cell is read
            // as a bool.
            if (indice == -1 || linha.IsNull(indice)) return false;
            return (bool)linha[indice];
        }

        private void Alterar(DataRow linha, int acto, Tipo alerta)
        {
            // Removing first keeps a row in at most one type set per act.
            RemoverActo(linha, acto);
            if (alerta != Tipo.Nenhum) Conjuntos()[(int)alerta, acto].Add(linha);
        }

        /* Contagem de linhas em alerta */
        public int Contagem(int acto, Tipo alerta)
        {
            // Nenhum and out-of-range acts count 0 because no set exists for them.
            if (alerta == Tipo.Nenhum || acto < 0 || acto >= QuantidadeActos) return 0;
            return Conjuntos()[(int)alerta, acto].Count;
        }

        public int Contagem(int acto)
        {
            return Contagem(acto, Tipo.Expirado) + Contagem(acto, Tipo.Vermelho) + Contagem(acto, Tipo.Amarelo);
        }

        public int Contagem(Tipo alerta)
        {
            int total = 0;
            for (int acto = 0; acto < QuantidadeActos; acto++) total += Contagem(acto, alerta);
            return total;
        }

        public int Contagem()
        {
            return Contagem(Tipo.Expirado) + Contagem(Tipo.Vermelho) + Contagem(Tipo.Amarelo);
        }

        /** Remove uma linha da lista de alertas, se necessário. */
        private void RemoverActo(DataRow linha, int acto)
        {
            if (acto < 0 || acto >= QuantidadeActos) return;
            Conjuntos()[(int)Tipo.Expirado, acto].Remove(linha);
            Conjuntos()[(int)Tipo.Vermelho, acto].Remove(linha);
            Conjuntos()[(int)Tipo.Amarelo, acto].Remove(linha);
        }

        /** Remove uma linha da lista de alertas, se necessário. */
        public void Remover(DataRow linha)
        {
            for (int acto = 0; acto < QuantidadeActos; acto++) RemoverActo(linha, acto);
        }

        /** Limpa a lista */
        public void Limpar()
        {
            // Empties every set but keeps the array and its size.
            var conjuntos = Conjuntos();
            for (int tipo = conjuntos.GetLowerBound(0); tipo <= conjuntos.GetUpperBound(0); tipo++)
            {
                for (int acto = conjuntos.GetLowerBound(1); acto <= conjuntos.GetUpperBound(1); acto++) conjuntos[tipo, acto].Clear();
            }
        }

        /** Obtém uma linha com este tipo de alerta num acto */
        public DataRow PrimeiraLinha(int acto, Tipo alerta)
        {
            if (alerta == Tipo.Nenhum || Contagem(acto, alerta) == 0) return null;
            // HashSet order is unspecified, so this returns some row with that alert, not the
            // earliest one.
            return Conjuntos()[(int)alerta, acto].First();
        }

        /** Obtém uma linha com este tipo de alerta no primeiro acto que a tenha */
        public DataRow PrimeiraLinha(Tipo alerta)
        {
            for (int acto = 0; acto < QuantidadeActos; acto++)
            {
                DataRow resultado = PrimeiraLinha(acto, alerta);
                if (resultado != null) return resultado;
            }
            return null;
        }

        /** Obtém o tipo de alerta mais urgente para uma linha */
        public Tipo ObterTipo(DataRow linha)
        {
            // Reads the stored sets, so it reflects the last Calcular for the row rather than
            // today's data.
            Tipo resultado = Tipo.Nenhum;
            for (int acto = 0; acto < QuantidadeActos; acto++)
            {
                Tipo tipo = ObterTipo(linha, acto);
                if (tipo < resultado) resultado = tipo;
            }
            return resultado;
        }
        
        public Tipo ObterTipo(DataRow linha, int acto)
        {
            if (acto < 0 || acto >= QuantidadeActos) return Tipo.Nenhum;
            if (Conjuntos()[(int)Tipo.Expirado, acto].Contains(linha)) return Tipo.Expirado;
            if (Conjuntos()[(int)Tipo.Vermelho, acto].Contains(linha)) return Tipo.Vermelho;
            if (Conjuntos()[(int)Tipo.Amarelo, acto].Contains(linha)) return Tipo.Amarelo;
            return Tipo.Nenhum;
        }

        /// <summary>
        /// Steps one level more urgent per call and wraps from Expirado back to Nenhum.
        /// </summary>
        public static Tipo CicloTipo(Tipo tipo)
        {
            switch (tipo)
            {
                case Tipo.Nenhum: return Tipo.Amarelo;
                case Tipo.Amarelo: return Tipo.Vermelho;
                case Tipo.Vermelho: return Tipo.Expirado;
                case Tipo.Expirado: default: return Tipo.Nenhum;
            }
        }
    }
}
