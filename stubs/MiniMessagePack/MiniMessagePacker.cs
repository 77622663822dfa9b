// Stands in for MiniMessagePack's MiniMessagePacker (not here): packs dictionaries, lists and plain
// values to MessagePack and back, maps as Dictionary<string, object>, arrays as List<object>,
// integers as long. The MessagePack package reads and writes the format.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using MessagePack;

namespace MiniMessagePack
{
    public class MiniMessagePacker
    {
        public byte[] Pack(object o)
        {
            var buffer = new ArrayBufferWriter<byte>();
            var writer = new MessagePackWriter(buffer);
            Write(ref writer, o);
            writer.Flush();
            return buffer.WrittenSpan.ToArray();
        }

        /// <summary>Null for no data.</summary>
        public object Unpack(byte[] buf)
        {
            if (buf == null || buf.Length == 0)
            {
                return null;
            }
            var reader = new MessagePackReader(buf);
            return Read(ref reader);
        }

        private static void Write(ref MessagePackWriter writer, object o)
        {
            switch (o)
            {
                case null:
                    writer.WriteNil();
                    break;
                case bool b:
                    writer.Write(b);
                    break;
                case string s:
                    writer.Write(s);
                    break;
                case byte[] bytes:
                    writer.Write(bytes);
                    break;
                case float f:
                    writer.Write(f);
                    break;
                case double d:
                    writer.Write(d);
                    break;
                case ulong u:
                    writer.Write(u);
                    break;
                case IDictionary dic:
                    writer.WriteMapHeader(dic.Count);
                    foreach (DictionaryEntry entry in dic)
                    {
                        writer.Write(entry.Key.ToString());
                        Write(ref writer, entry.Value);
                    }
                    break;
                case ICollection list:
                    writer.WriteArrayHeader(list.Count);
                    foreach (object item in list)
                    {
                        Write(ref writer, item);
                    }
                    break;
                default:
                    // int, long, short, byte and enums
                    writer.Write(Convert.ToInt64(o));
                    break;
            }
        }

        private static object Read(ref MessagePackReader reader)
        {
            switch (reader.NextMessagePackType)
            {
                case MessagePackType.Nil:
                    reader.ReadNil();
                    return null;
                case MessagePackType.Boolean:
                    return reader.ReadBoolean();
                case MessagePackType.Integer:
                    if (reader.NextCode == MessagePackCode.UInt64)
                    {
                        return reader.ReadUInt64();
                    }
                    return reader.ReadInt64();
                case MessagePackType.Float:
                    return reader.ReadDouble();
                case MessagePackType.String:
                    return reader.ReadString();
                case MessagePackType.Binary:
                    return reader.ReadBytes().Value.ToArray();
                case MessagePackType.Array:
                    int count = reader.ReadArrayHeader();
                    var list = new List<object>(count);
                    for (int i = 0; i < count; i++)
                    {
                        list.Add(Read(ref reader));
                    }
                    return list;
                case MessagePackType.Map:
                    int size = reader.ReadMapHeader();
                    var dic = new Dictionary<string, object>(size);
                    for (int i = 0; i < size; i++)
                    {
                        string key = Convert.ToString(Read(ref reader));
                        dic[key] = Read(ref reader);
                    }
                    return dic;
                default:
                    reader.Skip();
                    return null;
            }
        }
    }
}
