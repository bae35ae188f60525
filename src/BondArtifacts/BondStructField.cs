/*
 * Describes one field of a Bond struct and derives the names and types used when emitting Swift
 * and DTO code for it. The settable properties hold facts about the field, while the computed ones
 * query the static TypeRepository collections (Enumerations, ReferenceTypes, NativeTypeMap) on
 * every read. Those collections must therefore be filled before any derived property is read.
 */
using System.Diagnostics;
using SwiftGen.Extensions;
using SwiftGen.Generators;

namespace SwiftGen.BondArtifacts {
    [DebuggerDisplay("{Identifier}")]
    public class BondStructField {
        public string Identifier {
            get;
            set;
        }
        
        public bool IsNullable {
            get;
            set;
        }
        
        public bool IsOptional {
            get;
            set;
        }
        
        public bool IsBonded {
            get;
            set;
        }
        
        public string RawTypeName {
            get;
            set;
        }
        
        public bool IsBaseItemCollection {
            get;
            set;
        }
        
        public bool IsArray {
            get;
            set;
        }
        
        public bool IsGeneric {
            get;
            set;
        }
        
        public string DefaultValue {
            get;
            set;
        }
        
        public bool IsEnum {
            get { return TypeRepository.Enumerations.Contains(RawTypeName); }
        }
        
        /// <summary>
        /// A name listed in both ReferenceTypes and Enumerations is treated as an enum, not a
        /// reference type.
        /// </summary>
        public bool IsReferenceType {
            get {
                return TypeRepository.ReferenceTypes.Contains(RawTypeName) && !TypeRepository.Enumerations.Contains(RawTypeName);
            }
        }
        
        /// <summary>
        /// A container is a reference type that is not an array or a base item collection.
        /// </summary>
        public bool IsContainer {
            get { return IsReferenceType && !IsEnum && !IsArray && !IsBaseItemCollection; }
        }
        
        public string SwiftIdentifier {
            get { return Identifier.ToCamelCase(); }
        }
        
        /// <summary>
        /// Keys are compared against the camel-cased identifier, and the replacement is camel-cased
        /// again before use.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> _objcKeywordReplacementMap = new System.Collections.Generic.Dictionary<string, string> {
            { "copyTo", "cpyTo" },
            { "description", "desc" }
        };

        public string DtoIdentifier {
            get {
                return _objcKeywordReplacementMap.ContainsKey(Identifier.ToCamelCase()) 
                           ? _objcKeywordReplacementMap[Identifier.ToCamelCase()].ToCamelCase()
                           : Identifier.ToCamelCase();
            }
        }
        
        /// <summary>
        /// A native type yields its mapped Swift spelling, while any other name passes through
        /// unchanged.
        /// </summary>
        public string SwiftType {
            get {
                return !TypeRepository.NativeTypeMap.ContainsKey(RawTypeName)
                           ? RawTypeName
                           : TypeRepository.NativeTypeMap[RawTypeName].SwiftType;
            }
        }

        /// <summary>
        /// For a non-native type Person this yields PersonDto, while enum names keep their raw
        /// name.
        /// </summary>
        public string DtoType {
            get {
                return !TypeRepository.NativeTypeMap.ContainsKey(RawTypeName)
                           ? !TypeRepository.Enumerations.Contains(RawTypeName) ? RawTypeName+"Dto" : RawTypeName
                           : TypeRepository.NativeTypeMap[RawTypeName].DtoType;
            }
        }
    }
}
