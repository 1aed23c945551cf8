/*
 * A name and value pair kept by Variant for attributes other than colour and size.
 */
using System;

namespace torsaTo.modules.products.document
{
    public class Attribute
    {
        public String Name { get; set; }
        public String Value { get; set; }

        public Attribute()
        {
            
        }
    }
}
