// Stand-in for LumenWorks.Framework.IO.Csv's CsvReader: an IDataReader over CSV text for DataTable.Load (every field a
// string, comma separated, '"' quoted, the first record the header when hasHeaders), parsed by Sylvan.Data.Csv.
using System;
using System.Data;
using System.IO;
using Sylvan.Data.Csv;

namespace LumenWorks.Framework.IO.Csv
{
	public class CsvReader : IDataReader
	{
		/// <summary>
		/// Every member passes straight to the Sylvan reader, so parsing rules, value conversions
		/// and exceptions are Sylvan's rather than LumenWorks's.
		/// </summary>
		readonly CsvDataReader m_Reader;

		public CsvReader(TextReader reader, bool hasHeaders)
		{
			// Only HasHeaders is set, so all other options keep Sylvan's defaults, and with no
			// schema Sylvan types every column as string.
			m_Reader = CsvDataReader.Create(reader, new CsvDataReaderOptions { HasHeaders = hasHeaders });
		}

		public int Depth { get { return m_Reader.Depth; } }
		public bool IsClosed { get { return m_Reader.IsClosed; } }
		public int RecordsAffected { get { return m_Reader.RecordsAffected; } }
		public int FieldCount { get { return m_Reader.FieldCount; } }
		public object this[int i] { get { return m_Reader[i]; } }
		public object this[string name] { get { return m_Reader[name]; } }
		public void Close() { m_Reader.Close(); }
		public void Dispose() { m_Reader.Dispose(); }
		public DataTable GetSchemaTable() { return m_Reader.GetSchemaTable(); }
		public bool NextResult() { return m_Reader.NextResult(); }
		public bool Read() { return m_Reader.Read(); }
		public bool GetBoolean(int i) { return m_Reader.GetBoolean(i); }
		public byte GetByte(int i) { return m_Reader.GetByte(i); }
		public long GetBytes(int i, long offset, byte[] buffer, int bufferOffset, int length) { return m_Reader.GetBytes(i, offset, buffer, bufferOffset, length); }
		public char GetChar(int i) { return m_Reader.GetChar(i); }
		public long GetChars(int i, long offset, char[] buffer, int bufferOffset, int length) { return m_Reader.GetChars(i, offset, buffer, bufferOffset, length); }
		public IDataReader GetData(int i) { return m_Reader.GetData(i); }
		public string GetDataTypeName(int i) { return m_Reader.GetDataTypeName(i); }
		public DateTime GetDateTime(int i) { return m_Reader.GetDateTime(i); }
		public decimal GetDecimal(int i) { return m_Reader.GetDecimal(i); }
		public double GetDouble(int i) { return m_Reader.GetDouble(i); }
		public Type GetFieldType(int i) { return m_Reader.GetFieldType(i); }
		public float GetFloat(int i) { return m_Reader.GetFloat(i); }
		public Guid GetGuid(int i) { return m_Reader.GetGuid(i); }
		public short GetInt16(int i) { return m_Reader.GetInt16(i); }
		public int GetInt32(int i) { return m_Reader.GetInt32(i); }
		public long GetInt64(int i) { return m_Reader.GetInt64(i); }
		public string GetName(int i) { return m_Reader.GetName(i); }
		public int GetOrdinal(string name) { return m_Reader.GetOrdinal(name); }
		public string GetString(int i) { return m_Reader.GetString(i); }
		public object GetValue(int i) { return m_Reader.GetValue(i); }
		public int GetValues(object[] values) { return m_Reader.GetValues(values); }
		public bool IsDBNull(int i) { return m_Reader.IsDBNull(i); }
	}
}
