/*
 * Builds CSV text one record at a time: each record's fields are joined by the delimiter and ended
 * by NewLineMark. A field holding the delimiter, the quotation mark, '\r' or '\n' is put in
 * quotation marks with its own quotation marks doubled, and null is written as an empty field.
 * Write returns the whole text built so far.
 */
using System.Text;

namespace CSVParser
{
    public class Writer
    {
        private readonly Config config;
        private readonly StringBuilder texto = new StringBuilder();
        public Writer() : this(Config.DefaultWrite)
        {
        }
        public Writer(Config config)
        {
            this.config = config;
        }
        public void AddRow(string[] campos)
        {
            for (int i = 0; i < campos.Length; i++)
            {
                if (i > 0)
                    texto.Append(config.Delimiter);
                texto.Append(Escapar(campos[i]));
            }
            texto.Append(config.NewLineMark);
        }
        public string Write()
        {
            return texto.ToString();
        }
        private string Escapar(string campo)
        {
            if (campo == null)
                return "";
            if (campo.IndexOf(config.Delimiter) < 0 && campo.IndexOf(config.QuotationMark) < 0 && campo.IndexOf('\r') < 0 && campo.IndexOf('\n') < 0)
                return campo;
            string aspas = config.QuotationMark.ToString();
            return aspas + campo.Replace(aspas, aspas + aspas) + aspas;
        }
    }
}
