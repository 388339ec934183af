/// <summary>
/// Names three kinds of data: achievements, cars and premium content.
/// </summary>
public enum DataType
{
	Achievement,
	Car,
	Premium
}
