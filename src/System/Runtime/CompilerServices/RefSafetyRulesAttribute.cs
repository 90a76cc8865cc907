/*
 * Declares a module-level attribute, allowed once per module and not inherited. Its constructor
 * stores its integer argument in the public read-only Version field.
 */
namespace System.Runtime.CompilerServices;

/// <summary>
/// Indicates what version of C# safety rules were used when emitting a given method/signature.
/// </summary>
[AttributeUsage(AttributeTargets.Module,
    AllowMultiple = false,
    Inherited = false)]
internal sealed class RefSafetyRulesAttribute : Attribute
{
    public readonly int Version;

    public RefSafetyRulesAttribute(int version) => Version = version;
}
