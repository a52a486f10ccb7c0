/*
 * Event payload carrying one ParserJson, which is set at construction and read-only afterwards.
 */
namespace PriviMex.Util
{
    public class ParserJsonEventArgs : System.EventArgs
    {
        public ParserJson ParserJson { get; }

        public ParserJsonEventArgs(ParserJson parserJson)
        {
            ParserJson = parserJson;
        }
    }
}
