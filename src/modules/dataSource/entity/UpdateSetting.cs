/*
 * NHibernate-mapped row in UpdateSettings that records, per UpdateSettingType, the date the last
 * synchronisation of that kind reached.
 */
using NHibernate.Mapping.Attributes;
using torsaTo.modules.dataSource.model;
using System;

namespace torsaTo.modules.dataSource.entity
{
    [Class(Table = "UpdateSettings")]
    public class UpdateSetting
    {
        private int _id = 0;
        [Id(Name="Id")]
        [Generator(1, Class="native")]
        public virtual int Id
        {
            get { return _id; }
            // The setter is protected because the native generator assigns the id on insert; 0
            // means the row is not saved yet.
            protected set { _id = value; }
        }

        [Property(NotNull = true)]
        public virtual UpdateSettingType UpdateSettingType { get; set; }

        [Property(NotNull = true)]
        public virtual DateTime LastDate { get; set; }
    }
}
