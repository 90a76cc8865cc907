/*
 * Holds the three settings a CSV reader or writer uses: field delimiter, line break and quote
 * character, fixed at construction. DefaultWrite and DefaultRead build a fresh instance on every
 * access; they share CRLF line breaks and double-quote quoting and differ only in the delimiter.
 */
namespace CSVParser
{
    public class Config
    {
        public static Config DefaultWrite
        {
            get 
            {
                return new Config(',', "\r\n", '"');
            }
        }
        public static Config DefaultRead
        {
            get
            {
                return new Config('\x0', "\r\n", '"');
            }
        }
        public char Delimiter { get; private set; }
        public string NewLineMark { get; private set; }
        public char QuotationMark { get; private set; }
        public Config(char delimiter, string newLineMark, char quotationMark)
        {
            this.Delimiter = delimiter;
            this.NewLineMark = newLineMark;
            this.QuotationMark = quotationMark;
        }
    }
}
