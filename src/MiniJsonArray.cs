using System.Collections;


public class MiniJsonArray
{
	private ArrayList array;
	// ---------------

	public MiniJsonArray(string str)
	{
		// Empty or undecodable text gives an empty array.
		array = str.arrayListFromJson();
		if(array == null)
		{
			array = new ArrayList();
		}
	}

	public MiniJsonArray(ArrayList list)
	{
		// A null list, as GetJsonArray passes for a value that is not an array, gives an empty array.
		array = list != null ? list : new ArrayList();
	}

	public int Count
	{
		get
		{
			return array.Count;
		}
	}

	// ---------------
	public MiniJsonObject Get(int index)
	{
		return new MiniJsonObject(array[index] as Hashtable);
	}

	public void AddObject(MiniJsonObject obj, int index)
	{
		// Puts the object back at index, replacing the entry there.
		array[index] = obj.GetHashTable;
	}

	public override string ToString()
	{
		return MiniJSON.jsonEncode(array);
	}
}
