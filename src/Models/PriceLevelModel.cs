namespace Ixbenix.Models
{
    /// <summary>
    /// Price level 0 is the sale price, 1 to 10 the special prices.
    /// </summary>
    public class PriceLevelModel
    {
        public int Id { get; set; }
    }
}
