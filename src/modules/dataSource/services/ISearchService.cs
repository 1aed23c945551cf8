/*
 * A product search contract: search with a request, or get all products without one.
 */
using torsaTo.webservice.products;

namespace torsaTo.modules.dataSource.services
{
    public interface ISearchService
    {
        searchProductsResponse search(searchProductsRequest request);
        searchProductsResponse getAllProducts();
    }
}
