// Stand-in for the users part of the shop's SOAP web service and its generated client: the data
// classes with the members torsaTo uses, and usersPortClient, whose operations work on the
// in-memory Shop.
using System;
using System.Linq;

namespace torsaTo.webservice.users
{
    public class ticket { public string session { get; set; } }

    public class address
    {
        public string forname { get; set; }
        public string surname { get; set; }
        public string street { get; set; }
        public string flat { get; set; }
        public string postcode { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string phone { get; set; }
    }

    public class company
    {
        public string name { get; set; }
        public string nip { get; set; }
        public string krs { get; set; }
        public string regon { get; set; }
        public string document { get; set; }
        public address address { get; set; }
    }

    public class user
    {
        public long? id { get; set; }
        public string email { get; set; }
        public int? discount { get; set; }
        public int? level { get; set; }
        public DateTime? added { get; set; }
        public address address { get; set; }
        public address contactAddress { get; set; }
        public company company { get; set; }
    }

    public class salesRepresentative
    {
        public long id { get; set; }
        public string email { get; set; }
        public string name { get; set; }
        public string surname { get; set; }
        public string phone { get; set; }
    }

    public class userSettings
    {
        public long? id { get; set; }
        public string settings { get; set; }
    }

    public class getUsersRequest { public ticket ticket { get; set; } public DateTime modify { get; set; } }
    public class getSalesRepresentativeListRequest { public ticket ticket { get; set; } }
    public class getSalesRepresentativeRequest { public ticket ticket { get; set; } public long userId { get; set; } }
    public class getSalesRepresentativeResponse { public salesRepresentative salesRepresentative { get; set; } }
    public class bindSalesRepresentativeRequest { public ticket ticket { get; set; } public long userId { get; set; } public long salesRepresenatativeId { get; set; } }
    public class bindSalesRepresentativeResponse { public bool reslut { get; set; } }
    public class changeStatusRequest { public ticket ticket { get; set; } public long userId { get; set; } public int status { get; set; } }
    public class changeStatusResponse { public user user { get; set; } }
    public class changeDiscountRequest { public ticket ticket { get; set; } public long userId { get; set; } public int discount { get; set; } }
    public class changeDiscountResponse { public user user { get; set; } }
    public class getUserSettingsRequest { public ticket ticket { get; set; } public long userId { get; set; } public string type { get; set; } }
    public class editUserSettingsRequest
    {
        public ticket ticket { get; set; }
        public long? id { get; set; }
        public long userId { get; set; }
        public string type { get; set; }
        public string settings { get; set; }
    }
    public class editUserSettingsResponse { public userSettings data { get; set; } }

    public class usersPortClient
    {
        /// <summary>The users changed since modify.</summary>
        public user[] getUsers(getUsersRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
                Shop.Copy(shop.users.Where(u => u.modified >= request.modify).Select(u => u.data).ToArray()));
        }

        public salesRepresentative[] getSalesRepresentativeList(getSalesRepresentativeListRequest request)
        {
            return Shop.Run(request.ticket.session, shop => Shop.Copy(shop.salesRepresentatives).ToArray());
        }

        /// <summary>The user's representative, or none.</summary>
        public getSalesRepresentativeResponse getSalesRepresentative(getSalesRepresentativeRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                long salesId;
                bool bound = shop.userSalesRepresentative.TryGetValue(request.userId, out salesId);
                return new getSalesRepresentativeResponse
                {
                    salesRepresentative = bound ? Shop.Copy(shop.salesRepresentatives.Find(s => s.id == salesId)) : null
                };
            });
        }

        public bindSalesRepresentativeResponse bindSalesRepresentative(bindSalesRepresentativeRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                var found = find(shop, request.userId);
                bool known = found != null && shop.salesRepresentatives.Exists(s => s.id == request.salesRepresenatativeId);
                if (known)
                {
                    shop.userSalesRepresentative[request.userId] = request.salesRepresenatativeId;
                    found.modified = DateTime.Now;
                }
                return new bindSalesRepresentativeResponse { reslut = known };
            });
        }

        private static Changed<user> find(Shop shop, long userId)
        {
            return shop.users.Find(u => u.data.id == userId);
        }

        private static Changed<user> known(Shop shop, long userId)
        {
            var found = find(shop, userId);
            if (found == null) throw new InvalidOperationException("Unknown user: " + userId);
            found.modified = DateTime.Now;
            return found;
        }

        public changeStatusResponse changeStatus(changeStatusRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                var found = known(shop, request.userId);
                found.data.level = request.status;
                return new changeStatusResponse { user = Shop.Copy(found.data) };
            });
        }

        public changeDiscountResponse changeDiscount(changeDiscountRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                var found = known(shop, request.userId);
                found.data.discount = request.discount;
                return new changeDiscountResponse { user = Shop.Copy(found.data) };
            });
        }

        public userSettings[] getUserSettings(getUserSettingsRequest request)
        {
            return Shop.Run(request.ticket.session, shop => Shop.Copy(shop.userSettings
                .Where(s => s.userId == request.userId && s.type == request.type).Select(s => s.data).ToArray()));
        }

        /// <summary>Creates the setting or, given its id, updates it.</summary>
        public editUserSettingsResponse editUserSettings(editUserSettingsRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                known(shop, request.userId);
                UserSetting stored = shop.userSettings.Find(s => request.id != null && s.data.id == request.id);
                if (stored == null)
                {
                    stored = new UserSetting { userId = request.userId, type = request.type, data = new userSettings { id = shop.NextId() } };
                    shop.userSettings.Add(stored);
                }
                stored.data.settings = request.settings;
                return new editUserSettingsResponse { data = Shop.Copy(stored.data) };
            });
        }
    }
}
