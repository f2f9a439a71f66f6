/*
 * Checks that the shared byte table lists all 256 codes in order by value, and that codes which
 * print nothing carry a tag in angle brackets.
 */
using System.Linq;
using Common.ASCII;
using Xunit;

namespace IVS.Tests.Controls
{
    /// <summary>
    /// The character table the terminal and the symbol picker show bytes with.
    /// </summary>
    public class AsciiTableTests
    {
        [Fact]
        public void ListAscii_HoldsEveryByteInOrder_WithTagsForCodesThatPrintNothing()
        {
            var table = AsciiTableList.ListAscii;

            Assert.Equal(Enumerable.Range(0, 256), table.Select(a => a.Dec));
            Assert.Equal("<NUL>", table[0].Symbol);
            Assert.Equal("<CR>", table[13].Symbol);
            Assert.Equal("<LF>", table[10].Symbol);
            Assert.Equal("<SP>", table[32].Symbol);
            Assert.Equal("A", table[65].Symbol);
            Assert.Equal("~", table[126].Symbol);
            Assert.Equal("<DEL>", table[127].Symbol);
            // Byte 200 is shown as its value in hex (C8), not as a character.
            Assert.Equal("<$C8>", table[200].Symbol);
        }
    }
}
