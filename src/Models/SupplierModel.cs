/*
 * A supplier's details; postal code, phone and VAT numbers are kept as text, so leading zeros and
 * spaces survive as typed.
 */
namespace Ixbenix.Models
{
    public class SupplierModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string PhoneNo { get; set; }
        public string VatNo { get; set; }
        public string WebSite { get; set; }
        public string Comment { get; set; }
        public string Email { get; set; }
        public bool IsActive { get; set; }
    }
}
