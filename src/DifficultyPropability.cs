/// <summary>
/// Pairs a difficulty with the weight of spawning from it.
/// </summary>
public class DifficultyPropability
{
	public Difficulty Difficulty;
	public float Probability;

	public DifficultyPropability(Difficulty aDifficulty, float aProbability)
	{
		this.Difficulty = aDifficulty;
		Probability = aProbability;
	}
}
