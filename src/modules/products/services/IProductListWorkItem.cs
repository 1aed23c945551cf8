/*
 * A product list contract with one parameterless call that runs a product search.
 */
using torsaTo.modules.products.document;
using torsaTo.webservice.products;

namespace torsaTo.modules.products.services
{
    public interface IProductListWorkItem
    {
        void searchProducts();
    }
}
