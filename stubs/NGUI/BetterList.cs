// Stand-in for the NGUI 3.x UI library: BetterList<T>, NGUI's growable array with a public buffer and size.
using System;

public class BetterList<T>
{
	/// <summary>The storage; it can be longer than size (unused slots hold default values) or null when empty.</summary>
	public T[] buffer;

	/// <summary>The number of items in use.</summary>
	public int size = 0;

	/// <summary>Reads and writes the buffer directly, as NGUI does: an index past size is not checked against size.</summary>
	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			T[] newList = new T[(buffer == null) ? 32 : Math.Max(buffer.Length << 1, 32)];
			if (buffer != null && size > 0) Array.Copy(buffer, newList, size);
			buffer = newList;
		}
		buffer[size++] = item;
	}
}
