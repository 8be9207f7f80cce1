using System.Collections.Generic;

/// <summary>
/// Answers whether the build defined a compile-time symbol.
/// </summary>
public class Macros
{
    private static Macros _instance;

    private static readonly List<string> _defines = new List<string>
    {
#if TEST
        "TEST",
#endif
    };

    public static Macros GetInstance()
    {
        if (_instance == null)
        {
            _instance = new Macros();
        }
        return _instance;
    }

    public bool HasMacroDefine(string name)
    {
        return _defines.Contains(name);
    }
}
