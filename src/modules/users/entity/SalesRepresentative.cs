/*
 * NHibernate-mapped entity stored in the SalesRepresentatives table. Its Id is generated by the
 * database and set only through the protected setter. ApiId and the contact columns are all
 * required.
 */
using NHibernate.Mapping.Attributes;
using System;

namespace torsaTo.modules.users.entity
{
    [Class(Table = "SalesRepresentatives")]
    public class SalesRepresentative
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

        [Property(NotNull = true)]
        public virtual long ApiId { get; set; }

        [Property(NotNull = true)]
        public virtual String Email { get; set; }

        [Property(NotNull = true)]
        public virtual String Name { get; set; }

        [Property(NotNull = true)]
        public virtual String LastName { get; set; }

        [Property(NotNull = true)]
        public virtual String Phone { get; set; }
    }
}
