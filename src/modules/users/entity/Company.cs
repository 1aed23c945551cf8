/*
 * NHibernate-mapped entity stored in the Companies table. The database generates Id natively, and
 * the protected setter leaves it for NHibernate to fill. Address links through AddressId, is
 * fetched by join, cascades all operations and may be null. Every string column is required.
 */
using NHibernate.Mapping.Attributes;
using System;
using System.Linq;

namespace torsaTo.modules.users.entity
{
    [Class(Table = "Companies")]
    public class Company
    {
        /// <summary>
        /// This stays 0 until NHibernate assigns the generated key.
        /// </summary>
        private int _id = 0;

        [Id(Name = "Id")]
        [Generator(1, Class = "native")]
        public virtual int Id
        {
            get { return _id; }
            protected set { _id = value; }
        }

        [ManyToOne(Column = "AddressId", Fetch = FetchMode.Join, Cascade = "ALL", NotNull = false)]
        public virtual Address Address { get; set; }

        [Property(NotNull = true)]
        public virtual String Name { get; set; }

        [Property(NotNull = true)]
        public virtual String NIP { get; set; }

        [Property(NotNull = true)]
        public virtual String REGON { get; set; }

        [Property(NotNull = true)]
        public virtual String KRS { get; set; }

        [Property(NotNull = true)]
        public virtual String DocumentUrl { get; set; }
    }
}
