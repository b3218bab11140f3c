/// <summary>
/// Three comparison results for two values: less than, equal, greater than.
/// </summary>
public enum ArithmeticComparisonOperators{
    LessThan,
    Equal,
    GreaterThan
}
