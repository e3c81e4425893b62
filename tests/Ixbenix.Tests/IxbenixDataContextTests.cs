/*
 * Checks the data context's text helpers: price strings turned into stored values, and values
 * turned into SQL literals.
 */
using System;
using Ixbenix.Repository;
using Xunit;

namespace Ixbenix.Tests
{
    public class IxbenixDataContextTests
    {
        private readonly IxbenixDataContext _context = new("Data Source=.;Initial Catalog=Ixbenix;Integrated Security=True");

        [Fact]
        public void ItemPricesAreStoredPerGramForWeighedItemsAndWithADecimalPoint()
        {
            // With 2 as the first argument the price is stored per gram: 12,5 reads as 12.5 and is
            // divided by 1000. A dot before a comma is a thousands separator, and unreadable text
            // gives 0.
            Assert.Equal(0.0125m, _context.GetDecimalPrice(2, "12,5"));
            Assert.Equal(1234.5m, _context.GetDecimalPrice(1, "1.234,50"));
            Assert.Equal(3.5m, _context.GetDecimalPrice(1, "3.5"));
            Assert.Equal(0m, _context.GetDecimalPrice(1, "abc"));
            Assert.Equal("0.0125", _context.GetPrice(2, "12,5"));
        }

        [Fact]
        public void ValuesBecomeSqlLiterals()
        {
            // The results are SQL literal text: dates are quoted, null or blank becomes unquoted
            // NULL, numbers use a dot, and a single quote inside text is doubled.
            Assert.Equal("'2026-03-05 14:07:09'", _context.GetDatabaseDateFormat(new DateTime(2026, 3, 5, 14, 7, 9)));
            Assert.Equal("NULL", _context.GetDatabaseDateFormat(null));
            Assert.Equal("NULL", _context.GetNullIfStringIsEmpty(" "));
            Assert.Equal("0", _context.GetNumberValue(""));
            Assert.Equal("12.5", _context.GetNumberValue("12,5"));
            Assert.Equal("1234.50", _context.GetNumberValue("1.234,50"));
            Assert.Equal("0", _context.GetNumberValue("abc"));
            Assert.Equal("'O''Brien'", _context.GetNullIfStringIsEmpty("O'Brien"));
            Assert.Equal("1", _context.GetNullIfBoolIsEmpty(true));
        }
    }
}
