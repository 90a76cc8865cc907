/*
 * Splits CSV text into records, one string array each. Fields are split by the delimiter and a
 * record ends at "\r\n", "\n" or "\r"; a last line without a line break still counts, and an empty
 * line gives an empty record. A field in quotation marks may hold delimiters, line breaks and
 * doubled quotation marks, which read as one. When the Config's delimiter is '\x0', as in
 * DefaultRead, it is taken from the first record: the first ';', ',' or tab outside quotation
 * marks, or ',' when there is none.
 */
using System.Collections.Generic;
using System.Text;

namespace CSVParser
{
    public class Reader
    {
        private readonly Config config;
        public Reader() : this(Config.DefaultRead)
        {
        }
        public Reader(Config config)
        {
            this.config = config;
        }
        public List<string[]> Read(string texto)
        {
            char delimitador = config.Delimiter != '\x0' ? config.Delimiter : DescobrirDelimitador(texto);
            char aspas = config.QuotationMark;
            List<string[]> registos = new List<string[]>();
            List<string> campos = new List<string>();
            StringBuilder campo = new StringBuilder();
            bool entreAspas = false;
            // Nada lido ainda no registo actual: uma quebra de linha termina um registo vazio.
            bool vazio = true;
            for (int i = 0; i < texto.Length; i++)
            {
                char c = texto[i];
                if (entreAspas)
                {
                    if (c != aspas)
                        campo.Append(c);
                    else if (i + 1 < texto.Length && texto[i + 1] == aspas)
                        campo.Append(texto[++i]);
                    else
                        entreAspas = false;
                    continue;
                }
                if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < texto.Length && texto[i + 1] == '\n')
                        i++;
                    FecharRegisto(registos, campos, campo, vazio);
                    vazio = true;
                    continue;
                }
                vazio = false;
                if (c == aspas)
                    entreAspas = true;
                else if (c == delimitador)
                {
                    campos.Add(campo.ToString());
                    campo.Clear();
                }
                else
                    campo.Append(c);
            }
            if (!vazio)
                FecharRegisto(registos, campos, campo, false);
            return registos;
        }
        private static void FecharRegisto(List<string[]> registos, List<string> campos, StringBuilder campo, bool vazio)
        {
            if (!vazio)
                campos.Add(campo.ToString());
            registos.Add(campos.ToArray());
            campos.Clear();
            campo.Clear();
        }
        private char DescobrirDelimitador(string texto)
        {
            bool entreAspas = false;
            foreach (char c in texto)
            {
                if (c == config.QuotationMark)
                    entreAspas = !entreAspas;
                else if (entreAspas)
                    continue;
                else if (c == ';' || c == ',' || c == '\t')
                    return c;
                else if (c == '\r' || c == '\n')
                    break;
            }
            return ',';
        }
    }
}
