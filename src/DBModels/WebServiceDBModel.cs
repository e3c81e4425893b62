namespace Ixbenix.DBModels
{
    /// <summary>
    /// One web-shop setting of the WP_WebService table: Name is its key, Link its value.
    /// </summary>
    public class WebServiceDBModel
    {
        public string Name { get; set; }
        public string Link { get; set; }
    }
}
