namespace Ixbenix.Models.Fiskaly
{
    /// <summary>
    /// The Fiskaly signing settings: the API key and secret, the TSS and this computer's client.
    /// </summary>
    public class FiskalySettingModel
    {
        public int Id { get; set; }
        public string API_KEY { get; set; }
        public string API_SECRET { get; set; }
        public string AdminPin { get; set; }
        public string AdminPuk { get; set; }
        public string BaseUrl { get; set; }
        public string ClientId { get; set; }
        public string Token { get; set; }
        public string Tss_Id { get; set; }
    }
}
