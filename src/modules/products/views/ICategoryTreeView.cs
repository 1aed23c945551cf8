/*
 * A category tree view contract that receives a list of category responses to show.
 */
using torsaTo.webservice.products;
using System.Collections.Generic;
using System.Windows.Controls;

namespace torsaTo.modules.products.views
{
    public interface ICategoryTreeView
    {
        void setCategoryTree(IList<categoryResponse> categories);
    }
}
