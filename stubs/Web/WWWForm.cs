// Stand-in for Unity's UnityEngine.WWWForm: form fields and files.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<Field> _fields = new List<Field>();

		private sealed class Field
		{
			public string Name;
			public string Value;
			public byte[] Data;
			public string FileName;
		}

		public void AddField(string fieldName, string value)
		{
			_fields.Add(new Field { Name = fieldName, Value = value ?? string.Empty });
		}

		/// <summary>
		/// mimeType is ignored here, while Unity sends it as the content type of the file's part.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			_fields.Add(new Field
			{
				Name = fieldName,
				Data = contents ?? new byte[0],
				FileName = fileName ?? fieldName + ".dat"
			});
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
	}
}
