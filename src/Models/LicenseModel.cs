/*
 * Describes a license by activation type, remaining day count and optional expiry date.
 */
using Ixbenix.Enums;
using System;

namespace Ixbenix.Models
{
    public class LicenseModel
    {
        public SupportedActivationTypes Type { get; set; }
        public int RemaindDays { get; set; } 
        /// <summary>
        /// This is null when the license has no expiry date.
        /// </summary>
        public DateTime? ExpireDate { get; set; }
    }
}
