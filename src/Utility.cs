using System.Collections;
using System.Collections.Generic;


public static class MiniJsonExtensions
{
    public static string toJson( this Hashtable obj )
    {
        return MiniJSON.jsonEncode( obj );
    }
		
    public static string toJson( this ArrayList obj )
    {
        return MiniJSON.jsonEncode( obj );
    }
		
    public static string toJson( this Dictionary<string,string> obj )
    {
        return MiniJSON.jsonEncode( obj );
    }
		
    public static ArrayList arrayListFromJson( this string json )
    {
        // Gives null when the JSON's top level is not an array, and hashtableFromJson likewise
        // when it is not an object.
        return MiniJSON.jsonDecode( json ) as ArrayList;
    }
		
    public static Hashtable hashtableFromJson( this string json )
    {
        return MiniJSON.jsonDecode( json ) as Hashtable;
    }
}


//For sorting Json objects
public class MiniJsonCompare : IComparer
{
	/// <summary>
	/// Sorts by "Rapo", largest first; equal values return 0. Both objects need an integer
	/// "Rapo".
	/// </summary>
	public int Compare( object a, object b)
	{
		if( int.Parse((a as Hashtable)["Rapo"].ToString() ) >
			int.Parse((b as Hashtable)["Rapo"].ToString() ))
		{
			return -1; //Invert if returning 1
		}
		else
		{
			return int.Parse((a as Hashtable)["Rapo"].ToString() ) ==
				int.Parse((b as Hashtable)["Rapo"].ToString() ) ? 0 : 1;
		}
	}
}
