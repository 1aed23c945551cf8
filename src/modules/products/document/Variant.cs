using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using torsaTo.webservice.products;

namespace torsaTo.modules.products.document
{
    /// <summary>
    /// Variant object
    /// </summary>
    public class Variant
    {
        /// <summary>
        /// Images held in memory and PNG-encoded on upload.
        /// </summary>
        public List<BitmapImage> Images;
        /// <summary>
        /// Get and set variant code
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Get and set variant ean
        /// </summary>
        public string Ean { get; set; }
        /// <summary>
        /// Get and set variant quantity
        /// </summary>
        public int Quantity { get; set; }
        /// <summary>
        /// Get and set variant color
        /// </summary>
        public string Color { get; set; }
        /// <summary>
        /// Get and set variant size
        /// </summary>
        public string Size { get; set; }
        /// <summary>
        /// Get and set variant attributes
        /// </summary>
        public List<Attribute> Attributes { get; set; }
        /// <summary>
        /// Get and set variant swatch
        /// </summary>
        public BitmapImage Swatch { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public Variant()
        {
            // Empty strings rather than null, so getVariant can call Trim on Color and Size.
            Code = "";
            Ean = "";
            Quantity = 0;
            Color = "";
            Size = "";
            Attributes = new List<Attribute>();
            Images = new List<BitmapImage>();
            Swatch = null;
        }

        /// <summary>
        /// Construktor
        /// </summary>
        /// <param name="response">variantResponse form API</param>
        public Variant(variantResponse response)
        {
            Code = response.code;
            Ean = response.ean;
            // Stock is rounded up here, so 3.2 becomes 4, unlike the listing, which rounds down.
            Quantity = Convert.ToInt32(Math.Ceiling(response.quantity));
            // The first attribute named "kolor" in any casing wins; absent gives "".
            Color = FindAttribute("kolor", response.attributes);
            Size = FindAttribute("rozmiar", response.attributes);
            // Colour and size are kept out of Attributes and added back separately in getVariant.
            Attributes = FindOtherAttributes(response.attributes);
            // Bitmaps are created from the URLs, with loading left to WPF.
            Images = getImages(response.imagesUrl);
            Swatch = getSwatch(response.swatchUrl);
        }

        /// <summary>
        /// Returns variant object to use with API
        /// </summary>
        /// <returns>variant object</returns>
        public variant getVariant()
        {
            variant variantApi = new variant();
            variantApi.code = Code;
            variantApi.ean = Ean;
            variantApi.quantity = Quantity;
            List<attribute> list = getAttributes();
            // Color and Size are never null: a response's attribute without a value reads as "".
            if (Color.Trim() != "")
            {
                attribute color = new attribute();
                color.name = "kolor";
                color.value = Color;
                list.Add(color);
            }
            if (Size.Trim() != "")
            {
                attribute size = new attribute();
                size.name = "rozmiar";
                size.value = Size;
                list.Add(size);
            }
            variantApi.attributes = list.ToArray();
            variantApi.images = getImages();
            variantApi.swatch = getSwatch();

            return variantApi;
        }

        private byte[] getSwatch()
        {
            return Swatch != null ? ImageToPng(Swatch) : null;
        }

        private byte[][] getImages()
        {
            List<byte[]> images = new List<byte[]>();
            foreach (BitmapImage image in Images)
            {
                images.Add(ImageToPng(image));
            }

            return images.ToArray();
        }

        private byte[] ImageToPng(BitmapImage bitmap)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            // The frame must be decodable; an unreachable URL image fails here.
            BitmapFrame frame = BitmapFrame.Create(bitmap);
            encoder.Frames.Add(frame);

            using (var stream = new System.IO.MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }
        
        /// <summary>
        /// Get attributes list
        /// </summary>
        /// <returns></returns>
        private List<attribute> getAttributes()
        {
            List<attribute> list = new List<attribute>();
            foreach (Attribute a in Attributes)
            {
                // Pairs with a blank name or value are skipped; a null Name or Value throws.
                if (a.Name.Trim() != "" && a.Value.Trim() != "")
                {
                    attribute attr = new attribute();
                    attr.name = a.Name;
                    attr.value = a.Value;
                    list.Add(attr);
                }
            }
            
            return list;
        }

        /// <summary>
        /// Search attribute in attribute array
        /// </summary>
        /// <param name="name">name of attribute</param>
        /// <param name="attributes">array of attributes</param>
        /// <returns>attribute value</returns>
        private String FindAttribute(String name, attribute[] attributes)
        {
            if (attributes != null)
            {
                foreach (attribute attribute in attributes)
                {
                    // The name is lowercased before comparing, so the name argument must already
                    // be lowercase.
                    if (attribute.name.ToLower() == name)
                    {
                        return attribute.value ?? "";
                    } 
                }
            }
            return "";
        }

        /// <summary>
        /// Change array of attributes into list of attributes add skip color and size
        /// </summary>
        /// <param name="attributes">array of attribute</param>
        /// <returns>list of attribute</returns>
        private List<Attribute> FindOtherAttributes(attribute[] attributes)
        {
            List<Attribute> list = new List<Attribute>();
            if (attributes != null)
            {
                foreach (attribute attribute in attributes)
                {
                    // Colour and size are skipped case-insensitively.
                    if (attribute.name.ToLower() == "kolor" || attribute.name.ToLower() == "rozmiar") continue;
                    Attribute item = new Attribute();
                    item.Name = attribute.name;
                    item.Value = attribute.value ?? "";
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Create image from image urls
        /// </summary>
        /// <param name="links">image urls</param>
        /// <returns>list of images</returns>
        private List<BitmapImage> getImages(string[] links)
        {
            List<BitmapImage> list = new List<BitmapImage>();
            if (links != null)
            {
                foreach (string link in links)
                {
                    // Throws UriFormatException on a malformed link.
                    BitmapImage image = new BitmapImage(new Uri(link));
                    list.Add(image);
                }
            }
            return list;
        }

        /// <summary>
        /// Create swatch from url
        /// </summary>
        /// <param name="link">swatch url</param>
        /// <returns>image</returns>
        private BitmapImage getSwatch(string link)
        {
            // Null or empty link means no swatch.
            return link != null && link != "" ? new BitmapImage(new Uri(link)) : null;
        }
    }
}
