/*
 * A settings contract that groups cache loads for languages and currencies, banner and page
 * upkeep, and discount handling.
 */
using torsaTo.webservice.orders;
using torsaTo.webservice.settings;
using System;
using System.Collections.Generic;

namespace torsaTo.modules.dataSource.services
{
    public interface ISettingService
    {
        void saveLanguagesInCache();
        void saveCurrenciesInCache();

        List<bannerLink> getBanners();
        bannerLink saveBanner(banner banner);
        Boolean deleteBanner(banner banner);
        List<ownPage> getPages();
        ownPage savePage(ownPage page);
        List<String> getLanguages();

        /// <summary>
        /// Discounts are looked up and deleted by their string code, and listed by page number.
        /// </summary>
        discount createDiscount(discount discount);
        discount getDiscount(String code);
        List<discount> getDiscounts(int page);
        Boolean deleteDiscount(String code);
    }
}
