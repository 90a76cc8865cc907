/*
 * Declares an internal marker attribute in the Microsoft.CodeAnalysis namespace. It can be placed
 * on classes, constructors, enums, interfaces, delegates, fields, methods, modules and structs,
 * and it carries no data.
 */
namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that the specified declaration is only for use in compiler-generated code.  
    /// </summary>
    /// <remarks>
    /// This is used by the C# and VB compilers to ensure that source generators don't see the declaration.
    /// Source generators can't currently distinguish between "real" or "compiler-generated" declarations, so we use
    /// this to ensure that they never see the compiler's embedded attributes.
    /// </remarks>
    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class | 
        global::System.AttributeTargets.Constructor |
        global::System.AttributeTargets.Enum | 
        global::System.AttributeTargets.Interface |
        global::System.AttributeTargets.Delegate |
        global::System.AttributeTargets.Field |
        global::System.AttributeTargets.Method | 
        global::System.AttributeTargets.Module |
        global::System.AttributeTargets.Struct)]
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
        /// <summary>
        /// The attribute is only a marker, so the parameterless constructor has nothing to set.
        /// </summary>
        public EmbeddedAttribute()
        {
        }
    }
}
