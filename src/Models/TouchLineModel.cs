/*
 * Describes one touch button with its name, image, linked item id, header id, order and visibility
 * settings.
 */
using System.Collections.Generic;

namespace Ixbenix.Models
{
    public class TouchLineModel
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// RemoveImage and Show are nullable bools, so null is a third state besides true and
        /// false.
        /// </summary>
        public bool? RemoveImage { get; set; }
        
        public int TouchHeaderId { get; set; } 
        
        /// <summary>
        /// Image is null when no picture data has been set.
        /// </summary>
        public byte[] Image { get; set; }       
        
        public int VareId { get; set; }
        
        public bool? Show { get; set; }
        
        /// <summary>
        /// Queue is an int that defaults to 0; nothing here keeps it unique within a header.
        /// </summary>
        public int Queue { get; set; }
      
        public string Modelnr { get; set; }    
    }
}
