using System;

namespace Ixbenix.Models
{
    /// <summary>
    /// A daily report found by date: its id, who opened it and when.
    /// </summary>
    public class KasseAfstemningSearchModel
    {
        public int KasseAfstemningId { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
    }
}
