using System;
using System.Collections;

namespace App.Core
{
	/// <summary>
	/// Named values of a message: strings, numbers, flags, bytes and lists of strings or numbers.
	/// A value that was never set reads as the default the caller gives.
	/// </summary>
	public class PropertyBag
	{
		/// <summary>
		/// What a list holds.
		/// </summary>
		public enum ValueKind
		{
			String,
			Int
		}

		protected Hashtable values = new Hashtable();

		public PropertyBag()
		{
		}

		public bool Contains(string iKey)
		{
			return values.ContainsKey(iKey);
		}

		public void SetValue(string iKey, string iValue)
		{
			values[iKey] = iValue;
		}

		public void SetValue(string iKey, int iValue)
		{
			values[iKey] = iValue;
		}

		public void SetValue(string iKey, long iValue)
		{
			values[iKey] = iValue;
		}

		public void SetValue(string iKey, bool iValue)
		{
			values[iKey] = iValue;
		}

		public void SetValue(string iKey, byte[] iValue)
		{
			values[iKey] = iValue;
		}

		public string GetValue(string iKey, string iDefault)
		{
			object value = values[iKey];
			return value == null ? iDefault : value.ToString();
		}

		public int GetValue(string iKey, int iDefault)
		{
			object value = values[iKey];
			return value == null ? iDefault : Convert.ToInt32(value);
		}

		public long GetValue(string iKey, long iDefault)
		{
			object value = values[iKey];
			return value == null ? iDefault : Convert.ToInt64(value);
		}

		public bool GetValue(string iKey, bool iDefault)
		{
			object value = values[iKey];
			return value == null ? iDefault : Convert.ToBoolean(value);
		}

		public int GetInt(string iKey)
		{
			return GetValue(iKey, 0);
		}

		public bool GetBool(string iKey)
		{
			return GetValue(iKey, false);
		}

		/// <summary>
		/// The bytes stored under the key, or null.
		/// </summary>
		public byte[] GetBytes(string iKey)
		{
			return values[iKey] as byte[];
		}

		/// <summary>
		/// The list stored under the key, or null when there is none.
		/// </summary>
		public ArrayList GetList(string iKey)
		{
			return values[iKey] as ArrayList;
		}

		/// <summary>
		/// Replaces the list under the key with the given items.
		/// </summary>
		public void SetList(string iKey, ValueKind iKind, ICollection iItems)
		{
			ArrayList list = new ArrayList();
			if (iItems != null)
			{
				foreach (object item in iItems)
				{
					list.Add(iKind == ValueKind.Int ? (object)Convert.ToInt32(item) : (object)Convert.ToString(item));
				}
			}
			values[iKey] = list;
		}

		public void RemoveList(string iKey)
		{
			values.Remove(iKey);
		}

		public void AppendString(string iKey, string iValue)
		{
			Append(iKey, iValue);
		}

		public void AppendInt(string iKey, int iValue)
		{
			Append(iKey, iValue);
		}

		protected void Append(string iKey, object iValue)
		{
			ArrayList list = GetList(iKey);
			if (list == null)
			{
				list = new ArrayList();
				values[iKey] = list;
			}
			list.Add(iValue);
		}
	}
}
