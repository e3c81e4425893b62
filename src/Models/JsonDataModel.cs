/*
 * Wraps a list of text lines in one object.
 */
using System.Collections.Generic;

namespace Ixbenix.Models
{
    public class JsonDataModel
    {
        /// <summary>
        /// No initializer sets this property, so Lines is null until it is assigned.
        /// </summary>
        public List<string> Lines { get; set; }
    }
}
