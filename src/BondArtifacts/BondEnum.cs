/*
 * Holds one parsed enum: its name, the .bond file it came from, and its members. EnumParser fills
 * Identifier and Values, and Lexer sets SourceFile and files the enum under Identifier.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace SwiftGen.BondArtifacts {
  public class BondEnum : IBondArtifact {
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
    private string _identifier;
    public string Identifier {
      get {
        return _identifier;
      }
      set {
        _identifier = value;
      }
    }
    [DebuggerBrowsable (DebuggerBrowsableState.Never)]
    private List<EnumValue> _values = new List<EnumValue>();
    /// <summary>
    /// Members stay in the order their lines were read; the list starts empty, not null.
    /// </summary>
    public List<EnumValue> Values {
      get {
        return _values;
      }
      set {
        _values = value;
      }
    }
  }
}
