/*
 * A product contract: get a product by id, save a product, update one variant, or delete by id;
 * save and update return responses.
 */
using torsaTo.webservice.products;

namespace torsaTo.modules.dataSource.services
{
    public interface IProductService
    {
        productResponse getProduct(long id);
        productResponse save(product product);
        variantResponse updateVariant(variant variant);
        void deleteProduct(long id);
    }
}
