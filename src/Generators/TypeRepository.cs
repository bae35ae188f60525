/*
 * Keeps static lookup tables for code generation: name sets for enumerations and reference types,
 * and a map from schema primitives to Swift and DTO types.
 */
using System.Collections.Generic;

namespace SwiftGen.Generators
{
    public struct AssociatedTypes
    {
        public string SwiftType;
        public string DtoType;

        public AssociatedTypes(string swiftType, string dtoType)
        {
            this.SwiftType = swiftType;
            this.DtoType = dtoType;
        }
    }

    public static class TypeRepository
    {
        /// <summary>
        /// These sets are static and mutable, so names added here persist and are shared by every
        /// caller in the process.
        /// </summary>
        public static readonly HashSet<string> Enumerations = new HashSet<string>();
        public static readonly HashSet<string> ReferenceTypes = new HashSet<string>();

        /// <summary>
        /// Keys use the default case-sensitive comparer, so "DateTime" and "guid" must be looked up
        /// with exactly this casing.
        /// </summary>
        public static readonly Dictionary<string, AssociatedTypes> NativeTypeMap = new Dictionary<string, AssociatedTypes>
        {
            { "string", new AssociatedTypes("String", "NSString")},
            { "DateTime", new AssociatedTypes("NSDate", "NSDate")},
            { "guid", new AssociatedTypes("String", "NSString")},
            { "double", new AssociatedTypes("Double", "NSNumber")},
            { "bool", new AssociatedTypes("Bool", "NSNumber")},
            { "int16", new AssociatedTypes("Int", "NSNumber")},
            { "int64", new AssociatedTypes("Int64", "NSNumber")},
        };
    }
}
