using UnityEngine;
using System.Collections.Generic;

// A bag of values: Next() draws every value once in random order before the bag refills.
public class ShuffleBag
{
	private List<float> data = new List<float>();
	private int cursor = -1;
	
	public void Add(float item, int amount)
	{
		for(int i = 0; i < amount; i++)
		{
			data.Add(item);
		}
		cursor = data.Count - 1;
	}
	
	public float Next()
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
		float item = data[grab];
		data[grab] = data[cursor];
		data[cursor] = item;
		cursor--;
		return item;
	}
}
