/*
 * Links alert levels to icon files embedded in the assembly and loads them. NomeRecurso and
 * TipoPorNome convert between Alertas.Tipo and a resource name. Abrir opens the stream named
 * Prefixo plus that name plus ".ico", and Obter turns the stream into an Icon.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace GestorMedidasCoaccao
{
    // Catálogo simples dos ícones disponíveis.
    public static class Icones
    {
        public const string Prefixo = "GestorMedidasCoaccao.Icones.";

        /// <summary>
        /// Every level other than the three listed, Nenhum included, maps to "normal".
        /// </summary>
        public static string NomeRecurso(Alertas.Tipo tipo)
        {
            switch (tipo)
            {
                case Alertas.Tipo.Expirado:
                    return "expirado";
                case Alertas.Tipo.Vermelho:
                    return "vermelho";
                case Alertas.Tipo.Amarelo:
                    return "amarelo";
                default:
                    return "normal";
            }
        }

        /// <summary>
        /// Unknown names, "normal" included, map back to Nenhum.
        /// </summary>
        public static Alertas.Tipo TipoPorNome(string nome)
        {
            switch (nome)
            {
                case "expirado":
                    return Alertas.Tipo.Expirado;
                case "vermelho":
                    return Alertas.Tipo.Vermelho;
                case "amarelo":
                    return Alertas.Tipo.Amarelo;
                default:
                    return Alertas.Tipo.Nenhum;
            }
        }

        public static Stream Abrir(Alertas.Tipo tipo)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(Prefixo + NomeRecurso(tipo) + ".ico");
        }

        /// <summary>
        /// Default-size icons are kept per level, so each resource is read only once.
        /// </summary>
        private static readonly Dictionary<Alertas.Tipo, Icon> guardados = new Dictionary<Alertas.Tipo, Icon>();

        public static Icon Obter(Alertas.Tipo tipo)
        {
            Icon icone;
            if (guardados.TryGetValue(tipo, out icone))
            {
                return icone;
            }
            using (Stream s = Abrir(tipo))
            {
                // A missing resource gives null and nothing is stored, so a later call tries
                // again.
                if (s == null)
                {
                    return null;
                }
                icone = new Icon(s);
            }
            guardados[tipo] = icone;
            return icone;
        }

        /// <summary>
        /// The sized variant is never cached: each call reads the resource and returns a new Icon.
        /// </summary>
        public static Icon Obter(Alertas.Tipo tipo, int largura, int altura)
        {
            using (Stream s = Abrir(tipo))
            {
                if (s == null)
                {
                    return null;
                }
                return new Icon(s, largura, altura);
            }
        }
    }
}
