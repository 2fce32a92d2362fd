using System.Collections.Generic;

/// <summary>
/// Orders gap patterns by Probability, ascending; equal probabilities compare as 0.
/// </summary>
public class SortGapPattern : IComparer<GapObjectPattern>
{
	public int Compare(GapObjectPattern a, GapObjectPattern b)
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
