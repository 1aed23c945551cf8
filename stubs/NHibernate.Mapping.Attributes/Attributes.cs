// Stand-in for the NHibernate.Mapping.Attributes package, which no registry here serves.
// It holds only the attributes and enums that the entities of torsaTo use, and HbmSerializer,
// which writes an hbm.xml mapping of every [Class] type of an assembly for NHibernate.
using System;

namespace NHibernate.Mapping.Attributes
{
    public enum RestrictedLaziness { False, Proxy }

    public enum FetchMode { Select, Join }

    /// <summary>Base of the attributes; Position orders several attributes on one member.</summary>
    public abstract class BaseAttribute : Attribute
    {
        protected BaseAttribute() { }
        protected BaseAttribute(int position) { Position = position; }
        public int Position { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ClassAttribute : BaseAttribute
    {
        public string Table { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IdAttribute : BaseAttribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class GeneratorAttribute : BaseAttribute
    {
        public GeneratorAttribute(int position) : base(position) { }
        public string Class { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyAttribute : BaseAttribute
    {
        public bool NotNull { get; set; }
        public int Length { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class BagAttribute : BaseAttribute
    {
        public BagAttribute(int position) : base(position) { }
        public string Table { get; set; }
        public string Cascade { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : BaseAttribute
    {
        public KeyAttribute(int position) : base(position) { }
        public string Column { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ManyToManyAttribute : BaseAttribute
    {
        public ManyToManyAttribute(int position) : base(position) { }
        public string Column { get; set; }
        public RestrictedLaziness Lazy { get; set; }
        public Type ClassType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ManyToOneAttribute : BaseAttribute
    {
        public string Column { get; set; }
        public FetchMode Fetch { get; set; }
        public string Cascade { get; set; }
        public bool NotNull { get; set; }
    }
}
