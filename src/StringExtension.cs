/// <summary>
/// String helpers used as extension methods.
/// </summary>
public static class StringExtension
{
    public static bool IsStringNull(this string str)
    {
        return string.IsNullOrEmpty(str);
    }
}
