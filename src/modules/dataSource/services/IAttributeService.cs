/*
 * An attribute type contract: save the attributes in the cache, or get them as a list.
 */
using torsaTo.webservice;
using System.Collections.Generic;

namespace torsaTo.modules.dataSource.services
{
    public interface IAttributeService
    {
        void saveAttributeInCache();
        List<webservice.products.attributeType> getAttributes();
    }
}
