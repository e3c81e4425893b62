/*
 * Plain data record holding an id, the start and end dates of a quarter, and a creation time.
 */
using System;

namespace Ixbenix.Models
{
    public class AccountantSentEmailModel
    {
        public int Id { get; set; }
        public DateTime QuarterStart { get; set; }
        public DateTime QuarterEnd { get; set; }
        public DateTime Created { get; set; }
    }
}
