/*
 * Wraps the settings web service for languages, currencies, own pages, banners and discount codes.
 * Every public method goes through the API retry wrapper with a private method that builds the
 * request and attaches the current ticket inside the call, so the second attempt after a renewal
 * uses the new session. Languages and currencies are fetched only when their save methods run, and
 * they are kept in the cache. getLanguages reads only the cache and gets nothing from the service
 * until saveLanguagesInCache has run. Pages, banners and discounts are read and written live on
 * every call.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsaTo.modules.dataSource.valrabex
{
    public class SettingService : ISettingService
    {
        private ICache cache;
        private IApiService apiService;
        private settingsPortClient client;

        public SettingService()
        {
            cache = Container.GetService<ICache>("cache");
            apiService = common.Container.GetService<IApiService>("apiService");
            client = new settingsPortClient();
        }

        public void saveLanguagesInCache()
        {
            // If the second attempt also throws, the exception escapes before cache.set, so the
            // cached list keeps its old value.
            var languages = apiService.callMethod<List<String>>(getLanguagesFromApi);
            cache.set("languages", languages);
        }

        /// <summary>
        /// Fills the "currencies" cache entry. Nothing in the program reads it back.
        /// </summary>
        public void saveCurrenciesInCache()
        {
            var currencies = apiService.callMethod<List<currency>>(getCurrenciesFromApi);
            cache.set("currencies", currencies);
        }


        /// <summary>
        /// Fetches the list of pages, then each page's full content by its id, with one request per
        /// page.
        /// </summary>
        public List<ownPage> getPages() {
            return apiService.callMethod<List<ownPage>>(getOwnPagesFromApi);
        }
        /// <summary>
        /// The two-type overload passes the same page argument to each attempt unchanged.
        /// </summary>
        public ownPage savePage(ownPage page)
        {
            return apiService.callMethod<ownPage, ownPage>(saveOwnPagesFromApi, page);
        }

        public List<String> getLanguages()
        {
            return  cache.get<List<String>>("languages");
        }

      
        public List<bannerLink> getBanners()
        {
            return apiService.callMethod<List<bannerLink>>(getBannersFromApi);
        }

        public bannerLink saveBanner(webservice.settings.banner banner)
        {
            return apiService.callMethod<bannerLink, banner>(saveBannerFromApi, banner);
        }

        public bool deleteBanner(webservice.settings.banner banner)
        {
            // Only banner.id is sent. When id has no value, reading .Value throws; callMethod
            // catches that, renews the ticket and retries once before the exception reaches the
            // caller.
            return apiService.callMethod<bool, webservice.settings.banner>(deleteBannerFromApi, banner);
        }
       

        public webservice.settings.discount createDiscount(webservice.settings.discount discount)
        {
            // The same discount object goes to each attempt, and createDiscountApi wraps it in a
            // new request every time.
            return apiService.callMethod<webservice.settings.discount, webservice.settings.discount>(createDiscountApi, discount);
        }
        public webservice.settings.discount getDiscount(string code)
        {
            return apiService.callMethod<webservice.settings.discount, string>(getDiscountApi, code);
        }
        public List<webservice.settings.discount> getDiscounts(int page)
        {
            // The page number is copied into the request unchanged; no range check is made here.
            return apiService.callMethod<List<webservice.settings.discount>,int>(getDiscountsApi, page);
        }
        public bool deleteDiscount(string code)
        {
            // A false result is returned as it is, with no retry, because only exceptions trigger
            // one.
            return apiService.callMethod<bool, string>(deleteDiscountApi, code);
        }


        private List<String> getLanguagesFromApi()
        {
            getLanguagesRequest request = new getLanguagesRequest();
            request.ticket = new webservice.settings.ticket();
            request.ticket.session = apiService.getTicket().session;
            List<String> result = new List<String>();
            // The result is copied into a List<String> so the cache holds the type that
            // getLanguages reads back.
            result.AddRange(client.getLanguages(request));
            return result;
        }

        private List<currency> getCurrenciesFromApi()
        {
            getCurrenciesRequest request = new getCurrenciesRequest();
            request.ticket = new webservice.settings.ticket();
            request.ticket.session = apiService.getTicket().session;
            List<currency> result = new List<currency>();
            result.AddRange(client.getCurrencies(request));
            return result;
        }

        private List<bannerLink> getBannersFromApi()
        {
            getBannersRequest request = new getBannersRequest();
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;
            request.language = Settings.DEFAULT_LANGUAGE;
            // A limit of 50 and the default language are sent; getBanners has no paging parameter
            // for reaching banners beyond that limit.
            request.limit = 50;
            List<bannerLink> result = new List<bannerLink>();
            result.AddRange(client.getBanners(request));
            return result;
        }

        private List<ownPage> getOwnPagesFromApi()
        {
            getOwnPagesListRequest request = new getOwnPagesListRequest();
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;
            var ownpagelistresponse = client.getOwnPagesList(request);
            // A null or empty list gives a new empty list, so getPages does not return null from
            // this path.
            if(ownpagelistresponse.list!=null && ownpagelistresponse.list.Count() > 0)
            {
                // p.id.Value throws for a listed page without an id, and callMethod then renews
                // the ticket and runs the whole listing once more.
                return client.getOwnPagesList(request).list.ToList().Select((p) => getOwnPageFromApi(p.id.Value)).ToList();
            }

            return new List<ownPage>();

        }

       /// <summary>
       /// This method is not wrapped on its own; it runs inside getOwnPagesFromApi, so its failures
       /// retry the entire page listing.
       /// </summary>
       private ownPage getOwnPageFromApi(long id)
        {
            getOwnPageRequest request = new getOwnPageRequest();
            request.ticket = new webservice.settings.ticket();
            request.ticket.session = apiService.getTicket().session;
            request.pageId = id;
            return client.getOwnPage(request).page;
        }

        private ownPage saveOwnPagesFromApi(ownPage page)
        {
            saveOwnPageRequest request = new saveOwnPageRequest();
            request.page = page;
            request.ticket = new webservice.settings.ticket();
            request.ticket.session = apiService.getTicket().session;
            return client.saveOwnPage(request).page;
        }

        private bannerLink saveBannerFromApi(webservice.settings.banner banner)
        {
            editBannerRequest request = new editBannerRequest();
            request.ticket = new webservice.settings.ticket();
            request.ticket.session = apiService.getTicket().session;
            request.banner = banner;
            return client.editBanner(request).banner;

        }
        private bool deleteBannerFromApi(webservice.settings.banner banner)
        {
            deleteBannerRequest request = new deleteBannerRequest();
            request.ticket = new webservice.settings.ticket();
            request.ticket.session = apiService.getTicket().session;
            request.bannerId = banner.id.Value;
            return client.deleteBanner(request).result;

        }

        private webservice.settings.discount createDiscountApi(webservice.settings.discount discount)
        {
            createDiscountRequest request = new createDiscountRequest();
            request.ticket = new webservice.settings.ticket();
            request.ticket.session = apiService.getTicket().session;
            request.discount = discount;
            return client.createDiscount(request).discount;
        }
        private webservice.settings.discount getDiscountApi(string code)
        {
            getDiscountRequest request = new getDiscountRequest();
            request.ticket = new webservice.settings.ticket();
            request.ticket.session = apiService.getTicket().session;
            request.code = code;
            return client.getDiscount(request).discount;
        }
        private bool deleteDiscountApi(string code)
        {
            deleteDiscountRequest request = new deleteDiscountRequest();
            request.ticket = new webservice.settings.ticket();
            request.ticket.session = apiService.getTicket().session;
            request.code = code;
            return client.deleteDiscount(request).result;
        }

        private List<webservice.settings.discount> getDiscountsApi(int page)
        {
            getDiscountsRequest request = new getDiscountsRequest();
            request.ticket = new webservice.settings.ticket();
            request.ticket.session = apiService.getTicket().session;
            request.page = page;
            List<webservice.settings.discount> result = new List<webservice.settings.discount>();
            // A null or empty discount array from the service leaves result empty, so callers get
            // an empty list, not null.
            if (client.getDiscounts(request).discount!=null && client.getDiscounts(request).discount.Length>0)
            {
                result.AddRange(client.getDiscounts(request).discount);
            }
            return result;
        }
    }
}
