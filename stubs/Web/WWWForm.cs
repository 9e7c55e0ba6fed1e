// Stand-in for Unity's UnityEngine.WWWForm: form fields and files, encoded as
// application/x-www-form-urlencoded, or multipart/form-data once a file is added.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<Field> _fields = new List<Field>();
        private readonly string _boundary = "standin-" + Guid.NewGuid().ToString("N");

        private sealed class Field
        {
            public string Name;
            public string Value;
            public byte[] Data;
            public string FileName;
            public string MimeType;
        }

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new Field { Name = fieldName, Value = value ?? string.Empty });
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            _fields.Add(new Field
            {
                Name = fieldName,
                Data = contents ?? new byte[0],
                FileName = fileName ?? fieldName + ".dat",
                MimeType = mimeType ?? "application/octet-stream"
            });
        }

        private bool IsMultipart
        {
            get { return _fields.Exists(f => f.Data != null); }
        }

        public byte[] data
        {
            get
            {
                if (!IsMultipart)
                {
                    var parts = new List<string>();
                    foreach (Field f in _fields)
                    {
                        parts.Add(Uri.EscapeDataString(f.Name) + "=" + Uri.EscapeDataString(f.Value));
                    }
                    return Encoding.UTF8.GetBytes(string.Join("&", parts));
                }

                var stream = new MemoryStream();
                foreach (Field f in _fields)
                {
                    var head = new StringBuilder();
                    head.Append("--").Append(_boundary).Append("\r\n");
                    if (f.Data == null)
                    {
                        head.Append("Content-Disposition: form-data; name=\"").Append(f.Name).Append("\"\r\n");
                        head.Append("Content-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
                        Write(stream, head.ToString());
                        Write(stream, f.Value);
                    }
                    else
                    {
                        head.Append("Content-Disposition: form-data; name=\"").Append(f.Name).Append("\"; filename=\"").Append(f.FileName).Append("\"\r\n");
                        head.Append("Content-Type: ").Append(f.MimeType).Append("\r\n\r\n");
                        Write(stream, head.ToString());
                        stream.Write(f.Data, 0, f.Data.Length);
                    }
                    Write(stream, "\r\n");
                }
                Write(stream, "--" + _boundary + "--\r\n");
                return stream.ToArray();
            }
        }

        /// <summary>Stand-in helper: the fields as "name=value" (files as "name=&lt;file, N bytes&gt;").</summary>
        internal List<string> Describe()
        {
            var list = new List<string>();
            foreach (Field f in _fields)
            {
                list.Add(f.Data == null
                    ? f.Name + "=" + f.Value.Replace("\r", "\\r").Replace("\n", "\\n")
                    : f.Name + "=<" + f.FileName + ", " + f.Data.Length.ToString(CultureInfo.InvariantCulture) + " bytes>");
            }
            return list;
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
