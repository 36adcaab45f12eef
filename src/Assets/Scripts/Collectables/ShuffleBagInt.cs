using UnityEngine;
using System.Collections.Generic;

// A bag of ints: Next() draws every value once in random order before the bag refills.
public class ShuffleBagInt
{
	private List<int> data = new List<int>();
	private int cursor = -1;
	
	public void Add(int item, int amount)
	{
		for(int i = 0; i < amount; i++)
		{
			data.Add(item);
		}
		cursor = data.Count - 1;
	}
	
	public int Next()
	{
		if(data.Count == 0)
		{
			return 0;
		}
		if(cursor < 1)
		{
			cursor = data.Count - 1;
			return data[0];
		}
		int grab = Random.Range(0, cursor + 1);
		int item = data[grab];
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
