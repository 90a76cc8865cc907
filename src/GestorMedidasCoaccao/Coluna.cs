/*
 * Describes one table column: its name, display kind, size, behaviour flags and, for choice
 * columns, the allowed values. A helper maps each kind to the .NET type stored for it.
 */
using System;

namespace GestorMedidasCoaccao
{
    /** Classe que descreve uma coluna numa tabela do gestor de medidas de coacção.
      * tipo: texto longo/medio/curto, data, data longa, número, etc. (usado para ligação com o gui)
      * propriedades: nenhuma, só leitura, filtravel (texto curto/medio)
      */
    public class Coluna
    {
        /// <summary>
        /// Flags combine with |, e.g. Filtravel | ComAlerta is 2 | 8 = 10; Alertas finds the column
        /// carrying AnulaAlerta to cancel a row's alerts.
        /// </summary>
        [Flags]
        public enum Propriedades
        {
            Nenhuma = 0,
            SoLeitura = (1 << 0),
            Filtravel = (1 << 1),
            ComLimiteMinimo = (1 << 2),
            ComAlerta = (1 << 3),
            AnulaAlerta = (1 << 4),
            AlertaRevisao = (1 << 5),
            AlertaPrisao = (1 << 6)
        }

        public enum Tipo
        {
            TextoLongo, TextoMedio, TextoCurto, Multiplo,
            Data, DataLonga, Verificacao
        }

        /* Referente ao DNA do produto de origem */
        internal readonly String nome;
        internal readonly Tipo tipo;
        internal readonly float tamanho;
        internal readonly Propriedades propriedades;
        internal readonly String[] dados;

        internal Coluna(String nome, Tipo tipo, float tamanho, Propriedades propriedades, String[] dados)
        {
            this.nome = nome;
            this.tipo = tipo;
            this.tamanho = tamanho;
            this.propriedades = propriedades;
            this.dados = dados; // Múltiplos
        }

        internal static bool EData(Tipo tipo) { return tipo == Tipo.Data || tipo == Tipo.DataLonga; }
        /// <summary>
        /// Both date kinds store Data values, which Alertas casts act cells to; Verificacao stores
        /// Boolean, and every other kind, including Multiplo, stores String.
        /// </summary>
        internal static Type TipoDeDados(Tipo tipo)
        {
            if (EData(tipo)) return typeof(Data);
            if (tipo == Tipo.Verificacao) return typeof(Boolean);
            return typeof(String);
        }
    }
}
