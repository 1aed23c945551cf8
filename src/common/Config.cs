/*
 * Reads and writes an object of type T as a UTF-8 XML file with XmlSerializer; ConfigData is a
 * three-string record fit for that round trip, and T must be a public type with a public
 * parameterless constructor.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace torsaTo.common
{
    public class Config<T>
    {
        public T load(String filename)
        {
            TextReader reader = null;
            T config;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(
                    T));
                reader = new StreamReader(filename, Encoding.UTF8);
                // Any failure, such as a missing file or XML that does not match T, propagates to
                // the caller after the finally block closes the reader.
                config = (T)serializer.Deserialize(reader);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            return config;
        }

        public bool save(string filename, T config)
        {
            TextWriter writer = null;
            bool result = false;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                // The false flag overwrites an existing file instead of appending to it.
                writer = new StreamWriter(filename, false, Encoding.UTF8);
                serializer.Serialize(writer, config);
                result = true;
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
            return result;
        }
    }

    public class ConfigData
	{
		public string ConnectionDB { get; set; }
		public string Dialect { get; set; }
		public string Driver { get; set; }
	}
}
