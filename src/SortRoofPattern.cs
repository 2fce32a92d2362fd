using System.Collections.Generic;

/// <summary>
/// Orders roof patterns by Probability, ascending; equal probabilities compare as 0.
/// </summary>
public class SortRoofPattern : IComparer<RoofObjectPattern>
{
	public int Compare(RoofObjectPattern a, RoofObjectPattern b)
	{
		if (a.Probability > b.Probability)
		{
			return 1;
		}
		if (a.Probability < b.Probability)
		{
			return -1;
		}
		return 0;
	}
}
