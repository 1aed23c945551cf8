/*
 * A page work item contract over the settings web service types: list, save and delete banners,
 * list and save pages, and list languages.
 */
using torsaTo.webservice.settings;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace torsaTo.modules.cms.services
{
    public interface ICmsPageWorkItem
    {
        List<bannerLink> getBanners();
        bannerLink saveBanner(banner banner);
        Boolean deleteBanners(banner banner);
        List<ownPage> getPages();
        List<String> getLanguages();
        ownPage savePage(ownPage page);
    }
}
