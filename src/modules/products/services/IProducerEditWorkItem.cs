/*
 * A producer edit contract: save a name, a bitmap image and an active flag, and get the producer
 * back.
 */
using torsaTo.webservice.products;
using System;
using System.Windows.Media.Imaging;

namespace torsaTo.modules.products.services
{
    public interface IProducerEditWorkItem
    {
        producer save(String name, BitmapImage bitmap, Boolean active);
    }
}
