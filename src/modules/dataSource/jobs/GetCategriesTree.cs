/*
 * Asks ICategoryService to fetch the category tree and save it in its cache. After beforeAction,
 * Message holds a starting text. A successful runAction replaces it with a completion text, and a
 * failed one replaces it with the exception message, since runAction lets no exception escape.
 */
using System;
using torsaTo.common;
using torsaTo.modules.dataSource.services;

namespace torsaTo.modules.dataSource.jobs
{
    public class GetCategriesTree : IJob
    {

        private string _message;

        private ICategoryService categoryService;

        public GetCategriesTree()
        {
            categoryService = Container.GetService<ICategoryService>("categoryService");
        }

        public void beforeAction()
        {
            _message = "Pobieranie drzewa kategorii";
        }

        public void runAction()
        {
            try
            {
                categoryService.saveCategoriesInCache();

                _message = "Drzewo kategorii pobrane";
            }
            catch(Exception e)
            {
                _message = e.Message;
            }
            
        }

        public void afterAction()
        {

        }

        public string Message
        {
            get
            {
                return _message;
            }

        }
    }
}
