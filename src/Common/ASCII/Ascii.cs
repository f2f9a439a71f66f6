namespace Common.ASCII
{
    /// <summary>
    /// One character code: its value and the text shown for it (the character itself, or a tag
    /// such as &lt;CR&gt; for codes that print nothing).
    /// </summary>
    public class Ascii
    {
        public Ascii(int dec, string symbol)
        {
            Dec = dec;
            Symbol = symbol;
        }

        public int Dec { get; private set; }

        public string Symbol { get; private set; }

        public override string ToString()
        {
            return Symbol;
        }
    }
}
