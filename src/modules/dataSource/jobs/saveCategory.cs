/*
 * Queued job that converts a tree of categoryResponse items into webservice category objects. It
 * sends the whole tree with ICategoryService.setCategoriesTree and keeps the outcome or exception
 * text as its Message.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.products;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsaTo.modules.dataSource.jobs
{
    public class SaveCategory : IJob
    {
        private String message;
        private ICategoryService categoryService;
        List<categoryResponse> categoriesTree;

        public SaveCategory(List<categoryResponse> categoriesTree)
        {
            categoryService = Container.GetService<ICategoryService>("categoryService");
            this.categoriesTree = categoriesTree;
        }

        public void beforeAction()
        {
            message = "Trwa zapis drzewa kategorii";
        }

        public void runAction()
        {
            try
            {
                List<category> categories = getCategories(categoriesTree);
                categoryService.setCategoriesTree(categories);
                message = "Zapisano drzewo kategorii";
            }
            catch (Exception e)
            {
                message = e.Message;
            }
        }

        public void afterAction()
        {

        }

        public String Message
        {
            get
            {
                return message;
            }
        }

        /// <summary>
        /// Recursive, with one call per level, and keeps the input order at each level. An id of 0
        /// or less becomes null, a missing description becomes an empty string, and absent children
        /// stay null. For example, a root with id 5 and a child with id 0 becomes a root with id 5
        /// and a child whose id is null.
        /// </summary>
        private List<category> getCategories(List<categoryResponse> categories)
        {
            List<category> categoriesApi = new List<category>();
            foreach (categoryResponse category in categories)
            {
                webservice.products.category categoryApi = new webservice.products.category
                {
                    id = category.id>0 ? category.id : null,
                    name = category.name,
                    language = category.language,
                    top = category.top,
                    popular = category.popular,
                    description = category.description != null ? category.description : "",
                    children = category.children != null ? getCategories(category.children.ToList()).ToArray() : null
                };

                categoriesApi.Add(categoryApi);
            }
            return categoriesApi;
        }
    }
}
