// Stand-in for the shop behind the web service: one in-memory shop that every *PortClient of
// this project shares. It is seeded at first use from shop.json, the sample data beside it;
// Reset seeds it again. Sign-in is not rebuilt: any credentials get a new session, and every
// other operation refuses a session that the shop did not hand out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace torsaTo.webservice
{
    /// <summary>A product with the flags that the search conditions ask for.</summary>
    public class ShopProduct
    {
        public products.productResponse data { get; set; }
        public bool active { get; set; }
        public bool news { get; set; }
    }

    /// <summary>An order or a user with the time it last changed.</summary>
    public class Changed<T>
    {
        public T data { get; set; }
        public DateTime modified { get; set; }
    }

    /// <summary>A user's setting of one type.</summary>
    public class UserSetting
    {
        public long userId { get; set; }
        public string type { get; set; }
        public users.userSettings data { get; set; }
    }

    public class Shop
    {
        static readonly object shopLock = new object();
        static Shop current;

        public long lastId { get; set; }
        public List<products.categoryResponse> categories { get; set; }
        public List<products.producer> producers { get; set; }
        public List<ShopProduct> products { get; set; }
        public List<orders.status> statuses { get; set; }
        public List<orders.tinyPayment> payments { get; set; }
        public List<orders.deliveryDetails> deliveries { get; set; }
        public List<Changed<orders.tinyOrder>> orders { get; set; }
        public List<string> languages { get; set; }
        public List<settings.currency> currencies { get; set; }
        public List<settings.bannerLink> banners { get; set; }
        public List<settings.ownPage> pages { get; set; }
        public List<settings.discount> discounts { get; set; }
        public List<users.salesRepresentative> salesRepresentatives { get; set; }
        public List<Changed<users.user>> users { get; set; }
        public Dictionary<long, long> userSalesRepresentative { get; set; }
        public List<UserSetting> userSettings { get; set; }

        readonly HashSet<string> sessions = new HashSet<string>();

        /// <summary>The shop, seeded from the sample data at first use.</summary>
        public static Shop Current
        {
            get
            {
                lock (shopLock)
                {
                    if (current == null) Reset();
                    return current;
                }
            }
        }

        /// <summary>Seeds the shop anew from the sample data; the sessions handed out are forgotten.</summary>
        public static void Reset()
        {
            lock (shopLock)
            {
                using (Stream data = typeof(Shop).Assembly.GetManifestResourceStream("shop.json"))
                {
                    current = JsonSerializer.Deserialize<Shop>(data);
                }
            }
        }

        public static string NewSession()
        {
            lock (shopLock)
            {
                string session = Guid.NewGuid().ToString("N");
                Current.sessions.Add(session);
                return session;
            }
        }

        /// <summary>Runs one operation on the shop for a session that the shop handed out.</summary>
        public static T Run<T>(string session, Func<Shop, T> operation)
        {
            lock (shopLock)
            {
                Shop shop = Current;
                if (session == null || !shop.sessions.Contains(session))
                    throw new InvalidOperationException("Session expired or unknown");
                return operation(shop);
            }
        }

        public long NextId()
        {
            return ++lastId;
        }

        public ShopProduct FindProduct(long id)
        {
            ShopProduct found = products.Find(p => p.data.id == id);
            if (found == null) throw new InvalidOperationException("Unknown product: " + id);
            return found;
        }

        /// <summary>A copy for the caller, so that the caller's changes reach the shop only through an operation.</summary>
        public static T Copy<T>(T value)
        {
            return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value));
        }

        /// <summary>Stores the bytes a request carries and gives their file URI.</summary>
        public static string WriteFile(byte[] bytes)
        {
            string folder = Path.Combine(Path.GetTempPath(), "torsaTo-shop");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(path, bytes);
            return new Uri(path).AbsoluteUri;
        }
    }
}
