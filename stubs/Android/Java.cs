// Stand-in for the Java interop base types of .NET for Android (Mono.Android), so the app's
// Android-side classes compile on plain net10.0. Linked into the app; not a project.
namespace Java.Lang
{
    /// <summary>Base class of Java-backed objects (here: an ordinary .NET object).</summary>
    public class Object { }
}
