/// <summary>
/// Exposes a read-only integer Score.
/// </summary>
public interface IScoreManager {
	int Score { get; }
}
