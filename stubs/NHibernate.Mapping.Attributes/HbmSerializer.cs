// Stand-in for HbmSerializer of the NHibernate.Mapping.Attributes package: writes the hbm.xml
// mapping (urn:nhibernate-mapping-2.2) of every type in an assembly that carries [Class].
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace NHibernate.Mapping.Attributes
{
    public class HbmSerializer
    {
        const string Ns = "urn:nhibernate-mapping-2.2";

        public static readonly HbmSerializer Default = new HbmSerializer();

        /// <summary>Kept for the callers; NHibernate validates the mapping when it reads it.</summary>
        public bool Validate { get; set; }

        public void Serialize(Stream stream, Assembly assembly)
        {
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, CloseOutput = false };
            using (var xml = XmlWriter.Create(stream, settings))
            {
                xml.WriteStartElement("hibernate-mapping", Ns);
                foreach (var type in loadableTypes(assembly).Where(t => t.GetCustomAttribute<ClassAttribute>() != null))
                {
                    writeClass(xml, type);
                }
                xml.WriteEndElement();
            }
        }

        /// <summary>
        /// The types that load; a type whose base lies in an assembly that is not there (such as a
        /// view without WPF) is no entity.
        /// </summary>
        private static Type[] loadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        private static string typeName(Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        private static void writeClass(XmlWriter xml, Type type)
        {
            xml.WriteStartElement("class", Ns);
            xml.WriteAttributeString("name", typeName(type));
            xml.WriteAttributeString("table", type.GetCustomAttribute<ClassAttribute>().Table ?? type.Name);
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // NHibernate wants the id before every other member.
            foreach (var property in properties.OrderBy(p => p.GetCustomAttribute<IdAttribute>() == null))
            {
                writeMember(xml, property);
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Only id, property, many-to-one and bag members are written here. A property with any
        /// other mapping attribute is left out of the class, whereas the package's serializer
        /// handles its whole set of mapping attributes.
        /// </summary>
        private static void writeMember(XmlWriter xml, PropertyInfo property)
        {
            var id = property.GetCustomAttribute<IdAttribute>();
            if (id != null)
            {
                xml.WriteStartElement("id", Ns);
                xml.WriteAttributeString("name", id.Name ?? property.Name);
                var generator = property.GetCustomAttribute<GeneratorAttribute>();
                if (generator != null)
                {
                    xml.WriteStartElement("generator", Ns);
                    xml.WriteAttributeString("class", generator.Class);
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
                return;
            }

            var column = property.GetCustomAttribute<PropertyAttribute>();
            if (column != null)
            {
                xml.WriteStartElement("property", Ns);
                xml.WriteAttributeString("name", property.Name);
                xml.WriteAttributeString("not-null", column.NotNull ? "true" : "false");
                if (column.Length > 0) xml.WriteAttributeString("length", column.Length.ToString());
                xml.WriteEndElement();
                return;
            }

            var manyToOne = property.GetCustomAttribute<ManyToOneAttribute>();
            if (manyToOne != null)
            {
                xml.WriteStartElement("many-to-one", Ns);
                xml.WriteAttributeString("name", property.Name);
                xml.WriteAttributeString("class", typeName(property.PropertyType));
                if (manyToOne.Column != null) xml.WriteAttributeString("column", manyToOne.Column);
                xml.WriteAttributeString("fetch", manyToOne.Fetch == FetchMode.Join ? "join" : "select");
                if (manyToOne.Cascade != null) xml.WriteAttributeString("cascade", manyToOne.Cascade.ToLowerInvariant());
                xml.WriteAttributeString("not-null", manyToOne.NotNull ? "true" : "false");
                xml.WriteEndElement();
                return;
            }

            var bag = property.GetCustomAttribute<BagAttribute>();
            if (bag != null)
            {
                xml.WriteStartElement("bag", Ns);
                xml.WriteAttributeString("name", property.Name);
                if (bag.Table != null) xml.WriteAttributeString("table", bag.Table);
                if (bag.Cascade != null) xml.WriteAttributeString("cascade", bag.Cascade.ToLowerInvariant());
                var key = property.GetCustomAttribute<KeyAttribute>();
                xml.WriteStartElement("key", Ns);
                xml.WriteAttributeString("column", key.Column);
                xml.WriteEndElement();
                var manyToMany = property.GetCustomAttribute<ManyToManyAttribute>();
                xml.WriteStartElement("many-to-many", Ns);
                xml.WriteAttributeString("class", typeName(manyToMany.ClassType));
                xml.WriteAttributeString("column", manyToMany.Column);
                xml.WriteAttributeString("lazy", manyToMany.Lazy == RestrictedLaziness.Proxy ? "proxy" : "false");
                xml.WriteEndElement();
                xml.WriteEndElement();
            }
        }
    }
}
