using System.Collections.Generic;
using System.Linq;

public static class ArrayUtil {

	/// <summary>
	/// The names ordered by the tick at the same index, smallest first; equal ticks keep their order.
	/// </summary>
	public static List<string> SortByTick(List<string> names, List<int> ticks) {
		return Enumerable.Range(0, names.Count).OrderBy(i => ticks[i]).Select(i => names[i]).ToList();
	}
}
