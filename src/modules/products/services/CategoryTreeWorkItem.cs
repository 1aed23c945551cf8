/*
 * Drives the category tree screen: the constructor takes the cache and queue from Container,
 * initialize creates a CategoryTreeView linked to this work item, onSetPanel fills the view with
 * the list cached under "categoriesTree", and saveCategoryTree hands the edited categories to the
 * queue as a SaveCategory job.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.jobs;
using torsaTo.modules.products.document;
using torsaTo.modules.products.services;
using torsaTo.webservice.products;
using System;
using System.Collections.Generic;

namespace torsaTo.modules.products.services
{
    public class CategoryTreeWorkItem : WorkItem, ICategoryTreeWorkItem
    {
        #region Serwisy
        ICache cache;
        IQueue queue;
        #endregion
        public CategoryTreeWorkItem(SetContent method) : base(method)
        {
            cache = Container.GetService<ICache>("cache");
            queue = Container.GetService<IQueue>("queue");
        }

        private views.ICategoryTreeView CategoryTreePanel
        {
            get
            {
                // Valid only after initialize has assigned panel, and the cast throws
                // InvalidCastException if panel does not implement ICategoryTreeView.
                return (views.ICategoryTreeView)panel;
            }

        }

        protected override void initialize()
        {
            panel = new views.CategoryTreeView(this);
        }
        protected override void setParam(Object param)
        {

        }
        protected override void onSetPanel()
        {
            CategoryTreePanel.setCategoryTree(cache.get<List<categoryResponse>>("categoriesTree"));
        }
        public void saveCategoryTree(List<categoryResponse> categories)
        {
            queue.Enqueue(new SaveCategory(categories));
        }
    }
}
