namespace LANBELIO.MAUI.Platform.Core.Shared;

/// <summary>
/// Debug log: every line goes to the console. T is a trace line, DL a debug line.
/// </summary>
public static class DD
{
    public static void T(string message)
    {
        Console.WriteLine(message);
    }

    public static void T(object caller, string message)
    {
        Console.WriteLine($"[{caller?.GetType().Name}] {message}");
    }

    public static void DL(string message)
    {
        Console.WriteLine(message);
    }

    /// <summary>
    /// Typed as BaseViewModel, its only callers, so that DL("text {0}", aString) still picks the
    /// format overload.
    /// </summary>
    public static void DL(BaseViewModel caller, string message)
    {
        T(caller, message);
    }

    public static void DL(string format, params object[] args)
    {
        Console.WriteLine(format, args);
    }
}
