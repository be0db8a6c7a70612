/*
 * Keeps named objects in a shared Hashtable, so values can be stored under a string and read back
 * elsewhere.
 */
using System.Collections;

public class TempData
{
	protected Hashtable dataTable = new Hashtable();
	public static TempData Instance = new TempData();

	public TempData()
	{
	}

	public void SetData(string name, object value)
	{
		if (dataTable.ContainsKey(name))
		{
			dataTable[name] = value;
		}
		else
		{
			dataTable.Add(name, value);
		}
	}

	public object GetData(string name)
	{
		// The Hashtable indexer returns null for a missing name.
		return dataTable[name];
	}

	public bool IsData(string name)
	{
		return dataTable.ContainsKey(name);
	}

	public void RemoveData(string name)
	{
		if (dataTable.ContainsKey(name))
		{
			dataTable.Remove(name);
		}
	}
}
