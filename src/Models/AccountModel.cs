/*
 * Holds one account's id, name and four settings as a plain data object with no logic of its own.
 */
namespace Ixbenix.Models
{
    public class AccountModel
    {

        public int Id { get; set; }

        public string Name { get; set; }

        public bool Moms { get; set; }

        public bool IsSaleItem { get; set; }

        public bool IsTaxData { get; set; }

        /// <summary>
        /// This is an int rather than a bool, so it can hold any integer, and it starts at 0 when
        /// not set.
        /// </summary>
        public int IsPurchase { get; set; }
    }
}
