using torsaTo.modules.products.document;
using torsaTo.webservice.products;
using System.Collections.Generic;

namespace torsaTo.modules.products.views
{
    public interface IProductEdit
    {
        /// <summary>
        /// The product being edited.
        /// </summary>
        Product ProductData { get; set; }
        void fillAttributes(List<attributeType> attributes);
        void fillVarinats(List<torsaTo.modules.products.document.Variant> variants);
        /// <summary>
        /// Categories come with check state for assignment.
        /// </summary>
        void fillCategoryTree(List<CategoryTreeCheck> categories);
    }
}
