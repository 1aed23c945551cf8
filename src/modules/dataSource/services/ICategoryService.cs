/*
 * A category contract: cache the categories, read the tree as responses, or set a tree from plain
 * categories.
 */
using torsaTo.webservice.products;
using System.Collections.Generic;

namespace torsaTo.modules.dataSource.services
{
    public interface ICategoryService
    {
        void saveCategoriesInCache();
        List<categoryResponse> getCategoryTree();
        void setCategoriesTree(List<category> categories);
    }
}
