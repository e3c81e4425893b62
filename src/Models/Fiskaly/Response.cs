namespace Ixbenix.Models.Fiskaly
{
    /// <summary>
    /// The Fiskaly authentication answer: the access token and when it runs out (Unix seconds).
    /// </summary>
    public class Response
    {
        public string access_token { get; set; }
        public long access_token_expires_at { get; set; }
    }
}
