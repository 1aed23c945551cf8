/*
 * One facet choice in the product filters: a value, how many products have it, and whether it is
 * ticked.
 */
using System;

namespace torsaTo.modules.products.document
{
    public class AttributeCheck
    {
        public String Name { get; set; }

        public long Count { get; set; }

        public bool Check { get; set; }

        public string DisplayName { get { return Name + "(" + Count + ")"; } }

        public AttributeCheck()
        {
            
        }
    }
}
