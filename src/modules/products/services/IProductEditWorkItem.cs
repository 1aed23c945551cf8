/*
 * A product edit contract that hands over a web service product to be saved; ProductEdit calls it
 * from Save.
 */
using torsaTo.webservice.products;

namespace torsaTo.modules.products.services
{
    public interface IProductEditWorkItem
    {
        void save(product product);
    }
}
