using UnityEngine;
using System.Collections.Generic;

// A bag of values: Next() draws every value once in random order before the bag refills.
public class ShuffleBag<T>
{
	private List<T> data = new List<T>();
	private int cursor = -1;
	
	public void Add(T item, int amount)
	{
		for(int i = 0; i < amount; i++)
		{
			data.Add(item);
		}
		cursor = data.Count - 1;
	}
	
	public T Next()
	{
		if(data.Count == 0)
		{
			return default(T);
		}
		if(cursor < 1)
		{
			cursor = data.Count - 1;
			return data[0];
		}
		int grab = Random.Range(0, cursor + 1);
		T item = data[grab];
		data[grab] = data[cursor];
		data[cursor] = item;
		cursor--;
		return item;
	}
	
	public void Clear()
	{
		data.Clear();
		cursor = -1;
	}
}

public class ShuffleBag : ShuffleBag<float> { }
