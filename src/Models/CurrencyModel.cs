/*
 * Plain data record pairing an integer id with a currency code.
 */
namespace Ixbenix.Models
{
    public class CurrencyModel
    {
        public int Id { get; set; }
        public string CurrencyCode { get; set; }
    }
}
