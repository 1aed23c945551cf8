/*
 * A producer edit view contract that receives the producers to show.
 */
using torsaTo.webservice.products;
using System.Collections.Generic;

namespace torsaTo.modules.products.views
{
    public interface IProducerEdit
    {
        void fillProducers(List<producer> producers);
    }
}
