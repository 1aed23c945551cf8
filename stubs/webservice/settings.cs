// Stand-in for the settings part of the shop's SOAP web service and its generated client: the
// data classes with the members torsaTo uses, and settingsPortClient, whose operations work on
// the in-memory Shop.
using System;
using System.Linq;

namespace torsaTo.webservice.settings
{
    public class ticket { public string session { get; set; } }

    public class currency { public string code { get; set; } }

    public class bannerLink
    {
        public long? id { get; set; }
        public string type { get; set; }
        public int order { get; set; }
        public string link { get; set; }
        public bool? status { get; set; }
        public string imageLink { get; set; }
        public string language { get; set; }
        public string description { get; set; }
    }

    public class banner
    {
        public long? id { get; set; }
        public string type { get; set; }
        public int order { get; set; }
        public string link { get; set; }
        public bool? status { get; set; }
        public byte[] image { get; set; }
        public string language { get; set; }
        public string description { get; set; }
    }

    public class ownPage
    {
        public long? id { get; set; }
        public string type { get; set; }
        public string title { get; set; }
        public string content { get; set; }
        public string description { get; set; }
    }

    public class discountRequirement
    {
        public string type { get; set; }
        public string code { get; set; }
    }

    public class discount
    {
        public string name { get; set; }
        public string code { get; set; }
        public double minValue { get; set; }
        public double percent { get; set; }
        public int shopId { get; set; }
        public discountRequirement[] discountRequirementList { get; set; }
    }

    public class getLanguagesRequest { public ticket ticket { get; set; } }
    public class getCurrenciesRequest { public ticket ticket { get; set; } }
    public class getBannersRequest { public ticket ticket { get; set; } public string language { get; set; } public int limit { get; set; } }
    public class editBannerRequest { public ticket ticket { get; set; } public banner banner { get; set; } }
    public class editBannerResponse { public bannerLink banner { get; set; } }
    public class deleteBannerRequest { public ticket ticket { get; set; } public long bannerId { get; set; } }
    public class deleteBannerResponse { public bool result { get; set; } }
    public class getOwnPagesListRequest { public ticket ticket { get; set; } }
    public class getOwnPagesListResponse { public ownPage[] list { get; set; } }
    public class getOwnPageRequest { public ticket ticket { get; set; } public long pageId { get; set; } }
    public class getOwnPageResponse { public ownPage page { get; set; } }
    public class saveOwnPageRequest { public ticket ticket { get; set; } public ownPage page { get; set; } }
    public class saveOwnPageResponse { public ownPage page { get; set; } }
    public class createDiscountRequest { public ticket ticket { get; set; } public discount discount { get; set; } }
    public class createDiscountResponse { public discount discount { get; set; } }
    public class getDiscountRequest { public ticket ticket { get; set; } public string code { get; set; } }
    public class getDiscountResponse { public discount discount { get; set; } }
    public class getDiscountsRequest { public ticket ticket { get; set; } public int page { get; set; } }
    public class getDiscountsResponse { public discount[] discount { get; set; } }
    public class deleteDiscountRequest { public ticket ticket { get; set; } public string code { get; set; } }
    public class deleteDiscountResponse { public bool result { get; set; } }

    public class settingsPortClient
    {
        /// <summary>Discounts on one page of getDiscounts.</summary>
        public const int DiscountsPage = 20;

        static readonly Random random = new Random();

        public string[] getLanguages(getLanguagesRequest request)
        {
            return Shop.Run(request.ticket.session, shop => shop.languages.ToArray());
        }

        public currency[] getCurrencies(getCurrenciesRequest request)
        {
            return Shop.Run(request.ticket.session, shop => Shop.Copy(shop.currencies).ToArray());
        }

        public bannerLink[] getBanners(getBannersRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
                Shop.Copy(shop.banners.Where(b => b.language == request.language).Take(request.limit).ToArray()));
        }

        /// <summary>Id 0 creates a banner; a banner sent without an image keeps the stored one.</summary>
        public editBannerResponse editBanner(editBannerRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                banner sent = request.banner;
                bannerLink stored = shop.banners.Find(b => b.id == sent.id && sent.id != 0);
                if (stored == null)
                {
                    stored = new bannerLink { id = shop.NextId() };
                    shop.banners.Add(stored);
                }
                stored.type = sent.type;
                stored.order = sent.order;
                stored.link = sent.link;
                stored.status = sent.status;
                stored.language = sent.language;
                stored.description = sent.description;
                if (sent.image != null) stored.imageLink = Shop.WriteFile(sent.image);
                return new editBannerResponse { banner = Shop.Copy(stored) };
            });
        }

        public deleteBannerResponse deleteBanner(deleteBannerRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
                new deleteBannerResponse { result = shop.banners.RemoveAll(b => b.id == request.bannerId) > 0 });
        }

        /// <summary>The list gives each page's id and title; getOwnPage gives the whole page.</summary>
        public getOwnPagesListResponse getOwnPagesList(getOwnPagesListRequest request)
        {
            return Shop.Run(request.ticket.session, shop => new getOwnPagesListResponse
            {
                list = shop.pages.Select(p => new ownPage { id = p.id, title = p.title }).ToArray()
            });
        }

        public getOwnPageResponse getOwnPage(getOwnPageRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
                new getOwnPageResponse { page = Shop.Copy(shop.pages.Find(p => p.id == request.pageId)) });
        }

        /// <summary>Id 0 creates a page.</summary>
        public saveOwnPageResponse saveOwnPage(saveOwnPageRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                ownPage stored = Shop.Copy(request.page);
                if (stored.id == null || stored.id == 0) stored.id = shop.NextId();
                shop.pages.RemoveAll(p => p.id == stored.id);
                shop.pages.Add(stored);
                return new saveOwnPageResponse { page = Shop.Copy(stored) };
            });
        }

        /// <summary>A discount sent without a code gets a new one of 12 characters.</summary>
        public createDiscountResponse createDiscount(createDiscountRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                discount stored = Shop.Copy(request.discount);
                if (string.IsNullOrEmpty(stored.code))
                {
                    const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
                    do
                    {
                        stored.code = new string(Enumerable.Range(0, 12).Select(i => chars[random.Next(chars.Length)]).ToArray());
                    } while (shop.discounts.Exists(d => d.code == stored.code));
                }
                else if (shop.discounts.Exists(d => d.code == stored.code))
                {
                    throw new InvalidOperationException("Discount code already used: " + stored.code);
                }
                shop.discounts.Add(stored);
                return new createDiscountResponse { discount = Shop.Copy(stored) };
            });
        }

        public getDiscountResponse getDiscount(getDiscountRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                discount found = shop.discounts.Find(d => d.code == request.code);
                if (found == null) throw new InvalidOperationException("Unknown discount: " + request.code);
                return new getDiscountResponse { discount = Shop.Copy(found) };
            });
        }

        /// <summary>Page 1 is the first.</summary>
        public getDiscountsResponse getDiscounts(getDiscountsRequest request)
        {
            return Shop.Run(request.ticket.session, shop => new getDiscountsResponse
            {
                discount = Shop.Copy(shop.discounts.Skip((request.page - 1) * DiscountsPage).Take(DiscountsPage).ToArray())
            });
        }

        public deleteDiscountResponse deleteDiscount(deleteDiscountRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
                new deleteDiscountResponse { result = shop.discounts.RemoveAll(d => d.code == request.code) > 0 });
        }
    }
}
