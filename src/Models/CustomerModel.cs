namespace Ixbenix.Models
{
    /// <summary>
    /// A customer. Phone, CVR, comment, card and credit are stored as Tlf, CVR, Comments, KortId and MaxKredit.
    /// </summary>
    public class CustomerModel
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string PhoneNo { get; set; }
        public string PersonalId { get; set; }
        public string WebSite { get; set; }
        public string Comment { get; set; }
        public string Email { get; set; }
        public decimal MaxCredit { get; set; }
        public string CardId { get; set; }
        public string PasswordValue { get; set; }
        public int PriceLevel { get; set; }
        public PriceLevelModel SelectedPriceLevel { get; set; } = new PriceLevelModel();
        public bool? IsActive { get; set; }
    }
}
