// Stand-in for UnityEngine's TextAsset: a file from the Resources folder.
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }

		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return new StreamReader(new MemoryStream(m_Bytes), true).ReadToEnd(); } }
	}
}
