// Stand-in for the PList helper: a property list file read through the plist-cil package, given in
// the shapes its callers cast: Dictionary<object, object>, List<object>, string, int, double, bool.
using System.Collections.Generic;
using Claunia.PropertyList;

public class PList : Dictionary<string, object>
{
	public PList(string file)
	{
		var root = PropertyListParser.Parse(file) as NSDictionary;
		if (root != null)
			foreach (var pair in root)
				this[pair.Key] = Convert(pair.Value);
	}

	public static object Convert(NSObject value)
	{
		switch (value)
		{
			case NSDictionary dict:
				var d = new Dictionary<object, object>();
				foreach (var pair in dict)
					d[pair.Key] = Convert(pair.Value);
				return d;
			case NSArray array:
				var list = new List<object>();
				foreach (var item in array)
					list.Add(Convert(item));
				return list;
			case NSString s:
				return s.Content;
			case NSNumber n:
				return n.isBoolean() ? (object)n.ToBool() : n.isInteger() ? (object)n.ToInt() : n.ToDouble();
			default:
				return value == null ? null : value.ToObject();
		}
	}
}
