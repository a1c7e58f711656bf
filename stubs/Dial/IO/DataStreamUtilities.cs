// Stand-in for the Dial.IO library: reads the XML that the update server publishes. The root
// element names the Dial.Catalogues.Update type that the XML holds.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Dial.IO
{
    public static class DataStreamUtilities
    {
        public static object Deserialize(byte[] data)
        {
            try
            {
                var document = new XmlDocument();
                document.Load(new MemoryStream(data));
                var type = typeof(DataStreamUtilities).Assembly.GetType("Dial.Catalogues.Update." + document.DocumentElement.LocalName, true);
                return new XmlSerializer(type).Deserialize(new XmlNodeReader(document));
            }
            catch (Exception e) when (e is XmlException || e is TypeLoadException || e is InvalidOperationException)
            {
                throw new SerializationException("The data is no update information: " + e.Message, e);
            }
        }
    }
}
