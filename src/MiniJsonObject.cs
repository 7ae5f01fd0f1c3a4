/*
 * Wraps a Hashtable parsed from JSON text, giving typed reads with fallbacks and add-or-replace
 * writes.
 */
using System.Collections;


public class MiniJsonObject
{
	private Hashtable hash;
	// ---------------

	public MiniJsonObject(string str)
	{
		// The decoded result is cast with "as", so JSON whose top level is not an object leaves
		// hash null. Every getter then returns its fallback.
		hash = str.hashtableFromJson();
	}
	
	public MiniJsonObject(Hashtable table)
	{
		hash = table;
	}

	public MiniJsonObject()
	{
		hash = new Hashtable();
	}

	public Hashtable GetHashTable
	{
		get
		{
			return hash;
		}
	}
	
	// ---------------
	public string GetField(string key, string fallback)
	{
		if(hash != null && hash.ContainsKey(key))
		{
			return hash[key].ToString();
		}
		return fallback;
	}
	
	public int GetField(string key, int fallback)
	{
		if(hash != null && hash.ContainsKey(key))
		{
			// Parses through float and truncates, so "3.7" gives 3.
			float temp = float.Parse(hash[key].ToString());
			return (int)temp;
		}
		return fallback;
	}

	public float GetField(string key, float fallback)
	{
		if(hash != null && hash.ContainsKey(key))
		{
			// float.Parse uses the current culture's number format.
			return float.Parse(hash[key].ToString());
		}
		return fallback;
	}
	
	public long GetField(string key, long fallback)
	{
		if(hash != null && hash.ContainsKey(key))
		{
			return long.Parse(hash[key].ToString());
		}
		return fallback;
	}
	
	public bool GetField(string key, bool fallback)
	{
		if(hash != null && hash.ContainsKey(key))
		{
			// This is a direct cast, so the stored value must already be a boolean; text such as
			// "true" will not convert.
			return(bool)hash[key];
		}
		return fallback;
	}
	
	public MiniJsonObject GetJsonObject(string key, bool needFallback=true)
	{
		if(hash != null && hash.ContainsKey(key))
		{
			// A value that is not a Hashtable wraps null and behaves as an empty object on reads.
			return new MiniJsonObject(hash[key] as Hashtable);
		}
		// When the key is missing, needFallback chooses between a new wrapper built from an empty
		// string and null.
		return needFallback ? new MiniJsonObject(string.Empty) : null;
	}
	
	public MiniJsonArray GetJsonArray(string key, bool needFallback=true)
	{
		if(hash != null && hash.ContainsKey(key))
		{
			return new MiniJsonArray(hash[key] as ArrayList);
		}
		return needFallback ? new MiniJsonArray(string.Empty) : null;
	}
	
	public ArrayList GetArrayList(string key, bool needFallback=true)
	{
		if (hash != null && hash.ContainsKey(key))
		{
			return hash[key] as ArrayList;
		}
		// With needFallback, a missing key gives an empty list rather than null.
		return needFallback ? new ArrayList () : null;
	}
	
	public virtual string ToString()
	{
		// Encodes the whole table back to JSON text.
		return MiniJSON.jsonEncode(hash);
	}
	
	public void AddField(string key, ArrayList value)
	{
		// Every AddField overload replaces the value of an existing key, so the last write wins.
		if(hash.ContainsKey(key))
		{
			hash[key]=value as ArrayList;
		}
		else
		{
			hash.Add(key,value as ArrayList);
		}
	}

	public void AddField(string key, string value)
	{
		if(hash.ContainsKey(key))
		{
			hash[key]=value;
		}
		else
		{
			hash.Add(key,value);
		}
	}
	
	public void AddField(string key, int value)
	{
		if(hash.ContainsKey(key))
		{
			hash[key]=value;
		}
		else
		{
			hash.Add(key,value);
		}
	}
	
	public void AddField(string key, float value)
	{
		if(hash.ContainsKey(key))
		{
			hash[key]=(float)value;
		}
		else
		{
			hash.Add(key,(float)value);
		}
	}
	
	public void AddField(string key, long value)
	{
		if(hash.ContainsKey(key))
		{
			hash[key]=value;
		}
		else
		{
			hash.Add(key,value);
		}
	}
	
	public void AddField(string key, bool value)
	{
		if(hash.ContainsKey(key))
		{
			hash[key]=value;
		}
		else
		{
			hash.Add(key,value);
		}
	}
	
	
	public void AddField(string key, Hashtable value)
	{
		if(hash.ContainsKey(key))
		{
			hash[key]=value;
		}
		else
		{
			hash.Add(key,value);
		}
	}
}
