/*
 * Maps User and UserGroup to the tables Users and UserGroups through NHibernate attributes, linked
 * many-to-many by User_Groups (UserId, GroupId). Members are virtual so NHibernate can proxy them;
 * ids are database-generated with protected setters, so a new object has Id 0.
 */
using NHibernate.Mapping.Attributes;
using System;
using System.Collections.Generic;

namespace torsaTo.modules.authorization.entity
{
    [Class(Table = "Users")]
    public class User
    {
        private int _id = 0;
        [Id(Name = "Id")]
        [Generator(1, Class = "native")]
        public virtual int Id
        {
            get { return _id; }
            protected set { _id = value; }
        }

        [Property(NotNull = true, Length = 64)]
        public virtual string Login { get; set; }

        [Property(NotNull = true, Length = 64)]
        public virtual string Password { get; set; }

        /// <summary>
        /// Cascade all carries saves and deletes of a user on to its groups; the numbers order the
        /// generated mapping elements.
        /// </summary>
        [Bag(0, Table = "User_Groups", Cascade = "all")]
        [Key(1, Column = "UserId")]
        [ManyToMany(2, Column = "GroupId", Lazy = RestrictedLaziness.Proxy, ClassType = typeof(UserGroup))]
        public virtual IList<UserGroup> Groups { get; set; }
    }

    [Class(Table = "UserGroups")]
    public class UserGroup
    {
        private int _id = 0;
        [Id(Name = "Id")]
        [Generator(1, Class = "native")]
        public virtual int Id
        {
            get { return _id; }
            protected set { _id = value; }
        }

        [Property(NotNull = true, Length = 64)]
        public virtual string Name { get; set; }
    }
}
