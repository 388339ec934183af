// Stand-in for the NGUI 3.x UI library: BetterList<T>, NGUI's growable array with a public buffer and size.
using System;
using System.Collections.Generic;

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

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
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

	public void Clear()
	{
		size = 0;
	}

	public bool Contains(T item)
	{
		return IndexOf(item) != -1;
	}

	public int IndexOf(T item)
	{
		if (buffer == null) return -1;
		EqualityComparer<T> cmp = EqualityComparer<T>.Default;
		for (int i = 0; i < size; ++i) if (cmp.Equals(buffer[i], item)) return i;
		return -1;
	}

	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i == -1) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (buffer == null || index < 0 || index >= size) return;
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public T[] ToArray()
	{
		T[] list = new T[size];
		if (size > 0) Array.Copy(buffer, list, size);
		return list;
	}
}
