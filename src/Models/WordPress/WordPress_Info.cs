namespace Ixbenix.Models.WordPress
{
    /// <summary>
    /// The web-shop connection, read from the WP_WebService settings; only the computer PcId runs the shop sync.
    /// </summary>
    public class WordPress_Info
    {
        public int PcId { get; set; }
        public string WcApiBaseUrl { get; set; }
        public string WcApiKey { get; set; }
        public string WcApiSecret { get; set; }
        public string WpApiBaseUrl { get; set; }
        public int WpApiRunsInSeconds { get; set; }
        public string WpUserName { get; set; }
        public string WpApplicationPassword { get; set; }
        public string FtpUsername { get; set; }
        public string FtpPassword { get; set; }
        public string FTPImageUrl { get; set; }
        public string HttpImageUrl { get; set; }
    }
}
