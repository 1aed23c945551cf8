/*
 * Looks up the one UpdateSetting row whose UpdateSettingType equals the given value, using an
 * NHibernate criteria query in a session that is opened and closed on each call.
 */
using NHibernate.Criterion;
using torsaTo.modules.dataSource.entity;
using torsaTo.modules.dataSource.model;

namespace torsaTo.modules.dataSource.repository
{
    public class UpdateSettingRepository : common.hibernate.Repository<UpdateSetting, int>
    {
        public UpdateSetting FindByUpdateSettingType(UpdateSettingType type)
        {
            using (var session = SessionService.SessionFactory.OpenSession())
            {
                var criteria = session.CreateCriteria("UpdateSetting");
                criteria.Add(Restrictions.Eq("UpdateSettingType", type));
                // UniqueResult returns null when no row matches and throws when more than one row
                // matches.
                return criteria.UniqueResult<UpdateSetting>();
            }
        }
    }
}
