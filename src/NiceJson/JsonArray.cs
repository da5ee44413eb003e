namespace NiceJson
{
	using System;
	using System.Text;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Represents an array of JSON node objects
	/// </summary>
	[Serializable]
	public class JsonArray : JsonNode, IEnumerable<JsonNode>
	{
		/// <summary>
		/// The list is created here, and no member of this class reassigns it.
		/// </summary>
		private List<JsonNode> m_list = new List<JsonNode>();

		/// <summary>
		/// Gets number of elements in the array
		/// </summary>
		public int Count
		{
			get { return m_list.Count; }
		}

		/// <summary>
		/// Gets or sets element at <paramref name="index"/> position in the array
		/// </summary>
		/// <param name="index">Position of element to be get or set</param>
		/// <returns>JSON object at the position. Never null.</returns>
		public JsonNode this[int index]
		{
			// An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
			get { return m_list[index]; }
			set { m_list[index] = value; }
		}

		public IEnumerator<JsonNode> GetEnumerator()
		{
			// Changing the array during enumeration makes the next step throw
			// InvalidOperationException.
			foreach (var item in m_list)
				yield return item;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Add <paramref name="item"/> in the array
		/// </summary>
		/// <param name="item">Item to add - must not be null.</param>
		public void Add(JsonNode item)
		{
			m_list.Add(item);
		}

		/// <summary>
		/// Add elements of<paramref name="collection"/> in the array
		/// </summary>
		/// <param name="collection">All the items may not be null</param>
		public void AddRange(IEnumerable<JsonNode> collection)
		{
			m_list.AddRange(collection);
		}

		/// <summary>
		/// Insert element at <paramref name="index"/>. All elements beyond this index are shifted by 1.
		/// </summary>
		/// <param name="index">Position at which the new element must be added</param>
		/// <param name="item">Element to insert - must not be null.</param>
		public void Insert(int index, JsonNode item)
		{
			m_list.Insert(index, item);
		}

		/// <summary>
		/// Inserts elements of <paramref name="collection"/>at <paramref name="index"/>.  All elements beyond this index are shifted by N, where N is number of elements inserted.
		/// </summary>
		/// <param name="index">Position at which the new element must be added</param>
		/// <param name="collection">All the items may not be null</param>
		public void InsertRange(int index, IEnumerable<JsonNode> collection)
		{
			// The index may equal Count, which appends the items at the end.
			m_list.InsertRange(index, collection);
		}

		/// <summary>
		/// Remove element at <paramref name="index"/> position from the array. All the elements are shifted by one.
		/// </summary>
		/// <param name="index">Index of element to remove from the array</param>
		public void RemoveAt(int index)
		{
			m_list.RemoveAt(index);
		}

		/// <summary>
		/// Remove element <paramref name="item"/> from the array.
		/// </summary>
		/// <param name="item">JSON object to remove from the array. All the elements are shifted by one.</param>
		/// <returns>True if <paramref name="item"/> was present and removed. False otherwise.</returns>
		public bool Remove(JsonNode item)
		{
			// Only the first matching element is removed, compared with JsonNode's equality.
			return m_list.Remove(item);
		}

		/// <summary>
		/// Remove all elements from the array
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Get json string suitable for transmission to other layers in the system.
		/// </summary>
		/// <returns></returns>
		public override String ToJsonString()
		{
			if(this.m_list == null)
				return STRING_LITERAL_NULL;

			var sb = new StringBuilder();
			sb.Append('[');
			foreach(var n in m_list)
			{
				// A null element is written as the JSON null literal, even though Add asks for
				// non-null items.
				if(n != null)
					sb.Append(n.ToJsonString());
				else
					sb.Append(STRING_LITERAL_NULL);
                // A comma follows every element, and the last one is trimmed below. For elements 1
                // and "a", this gives [1,"a"].
                sb.Append(',');
            }
            // For an empty array the last character is '[', so nothing is trimmed and the result
            // is [].
            if (sb[sb.Length - 1] == ',')
            {
                sb.Remove(sb.Length - 1, 1);
            }
            sb.Append(']');

            return sb.ToString();
        }
    }
}
