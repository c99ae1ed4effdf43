/*
 * Gives List<T> stack-style Push and Pop that work at the list's end; Pop throws on an empty list.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;

public static class ExtensionMethods {
	// Methods
	public static T Pop<T>(this List<T> theList) {
		T local = theList[theList.Count - 1];
		theList.RemoveAt(theList.Count - 1);
		return local;
	}

	public static void Push<T>(this List<T> theList, T item) {
		theList.Add(item);
	}
}
