/// <summary>
/// Correct and Incorrect index two-entry tables; Good and Bad name the medal objects.
/// </summary>
public enum FQAnswerType : int
{
	Correct = 0,
	Incorrect = 1,
	Good,
	Bad,
	Unknown,
}
