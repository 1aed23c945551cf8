/*
 * A category tree work item contract that saves a whole tree of category responses.
 */
using torsaTo.webservice.products;
using System.Collections.Generic;

namespace torsaTo.modules.products.services
{
    public interface ICategoryTreeWorkItem
    {
        void saveCategoryTree(List<categoryResponse> categories);
    }
}
