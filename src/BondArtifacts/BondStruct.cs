/*
 * Holds one parsed struct: its name, source file, own fields, base-class link and flags.
 * StructParser fills the name, base name, generic flag and fields. Lexer.PostProcess later
 * resolves BaseClassName into BaseClass and marks the base's HasSubclass, so BaseClass, HasBase
 * and AllFields only mean something after that step.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace SwiftGen.BondArtifacts {
  public class BondStruct : IBondArtifact {
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private string _sourceFile;
    public string SourceFile {
      get {
        return _sourceFile;
      }
      set {
        _sourceFile = value;
      }
    }
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private string _baseClassName;
    public string BaseClassName {
      get {
        return _baseClassName;
      }
      set {
        _baseClassName = value;
      }
    }
    /// <summary>
    /// Set by Lexer.PostProcess from BaseClassName; null for a struct with no base.
    /// </summary>
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private BondStruct _baseClass;
    public BondStruct BaseClass {
      get {
        return _baseClass;
      }
      set {
        _baseClass = value;
      }
    }
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private bool _hasSubclass;
    public bool HasSubclass {
      get {
        return _hasSubclass;
      }
      set {
        _hasSubclass = value;
      }
    }
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private bool _isGeneric;
    public bool IsGeneric {
      get {
        return _isGeneric;
      }
      set {
        _isGeneric = value;
      }
    }
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private string _identifier;
    public string Identifier {
      get {
        return _identifier;
      }
      set {
        _identifier = value;
      }
    }
    /// <summary>
    /// For a struct named Person this yields PersonDto, the name MainClass uses for the Objective-C
    /// .h and .mm files.
    /// </summary>
    public string DtoIdentifier => Identifier + "Dto";
    public bool HasBase => BaseClass != null;
    /// <summary>
    /// Built fresh on each read, walking the base chain first: if C derives from B and B from A,
    /// the order is A's fields, then B's, then C's.
    /// </summary>
    public List<BondStructField> AllFields {
      get {
        var result = new List<BondStructField>();
        if (HasBase) {
          result.AddRange(BaseClass.AllFields);
        }
        result.AddRange(Fields);

        return result;
      }
    }
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private List<BondStructField> _fields = new List<BondStructField>();
    public List<BondStructField> Fields {
      get {
        return _fields;
      }
      set {
        _fields = value;
      }
    }
  }
}
