/*
 * Data record of an HTTP reply: content, status code as text, and success flag.
 */
namespace Ixbenix.Models
{
    public class HttpResponseModel
    {
        public string Content { get; set; }
        public string StatusCode { get; set; }
        public bool IsSuccessStatusCode { get; set; }
    }
}
