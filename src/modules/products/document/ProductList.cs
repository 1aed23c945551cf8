using System;
using torsaTo.common;

namespace torsaTo.modules.products.document
{
    /// <summary>
    /// Products for listing object
    /// </summary>
    public class ProductList
    {
        /// <summary>
        /// Get and set product id
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Get and set product Producer name
        /// </summary>
        public string Producer { get; set; }
        /// <summary>
        /// Get and set product name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Get and set product code
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Get and set product EAN
        /// </summary>
        public string Ean { get; set; }
        /// <summary>
        /// Get and set url to product image
        /// </summary>
        public string ImageUrl { get; set; }
        /// <summary>
        /// Get and set product quantity
        /// </summary>
        public int Quantity { get; set; }
        /// <summary>
        /// Get and set product prices in default currency
        /// </summary>
        public string Price { get; set; }
        /// <summary>
        /// Get and set upper limit of price range if product has different variants with diffrent prices
        /// </summary>
        public string MaxPrice { get; set; }
        /// <summary>
        /// Get and set product prices in abroad currency
        /// </summary>
        public string AbroadPrice { get; set; }
        /// <summary>
        /// Get and set upper limit of price in abroad range if product has different variants with diffrent prices
        /// </summary>
        public string MaxAbroadPrice { get; set; }
        /// <summary>
        /// Get and set if product description is empty (description == null || description.Trim() == "") 
        /// </summary>
        public bool EmptyDescription { get; set; }
        /// <summary>
        /// Get and set if product is in promotion
        /// </summary>
        public bool IsPromotion { get; set; }
    }
}
