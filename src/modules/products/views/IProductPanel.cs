/*
 * A product panel contract that holds the filter state for a product search: attribute checks for
 * colours, sizes and producers, a phrase, paging, flags and a value range. It also has a call that
 * fills the panel with result rows.
 */
using torsaTo.common;
using torsaTo.modules.products.document;
using torsaTo.webservice.products;
using System;
using System.Collections.Generic;

namespace torsaTo.modules.products.views
{
    public interface IProductPanel
    {
        List<AttributeCheck> Colors { get; set; }
        List<AttributeCheck> Sizes { get; set; }
        List<AttributeCheck> Producers { get; set; }
        String Phrase { get; set; }
        /// <summary>
        /// Count and Page, like the two value bounds, are plain ints; this contract sets no range
        /// for them.
        /// </summary>
        int Count { get; set; }
        int Page { get; set; }
        Boolean NewItems { get; set; }
        Boolean Promotion { get; set; }
        Boolean Active { get; set; }
        int LowerValue { get; set; }
        int HigherValue { get; set; }
        Boolean WithoutCategory { get; set; }

        void fillProducts(List<ProductList> products);
    }
}
