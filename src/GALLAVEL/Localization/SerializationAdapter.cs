/*
 * Converts the localization table between Dictionary<string, string> and bytes using
 * BinaryFormatter; RosettaStone.ReloadTexts feeds culture asset bytes to Deserialize.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace GALLAVEL.Localization
{
    public class SerializationAdapter
    {
        public static Dictionary<string, string> Deserialize(byte[] bytes)
        {
            BinaryFormatter formatter = new BinaryFormatter();

            Dictionary<string, string> obj;

            using (var stream = new MemoryStream(bytes))
            {
                // The cast requires the stored graph to be a Dictionary<string, string>; any other
                // type throws InvalidCastException, and malformed bytes make the formatter throw.
                obj = (Dictionary<string, string>)formatter.Deserialize(stream);
                stream.Flush();
            }

            return obj;
        }

        public static byte[] Serialize(Dictionary<string, string> obj)
        {
            BinaryFormatter formatter = new BinaryFormatter();

            byte[] bytes;

            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, obj);
                bytes = stream.ToArray();
            }

            return bytes;
        }
    }
}
