/*
 * Turns trimmed .bond lines into enums and structs keyed by name. ProcessLine keeps at most one
 * active parser and starts it on a line beginning with struct or enum, testing struct first. It
 * feeds that parser lines until the parser reports done. PostProcess must run after all files are
 * read so that bases defined in later files resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SwiftGen.BondArtifacts;
using SwiftGen.Parsers;

namespace SwiftGen {
  internal class Lexer {
    public readonly Dictionary<string, IBondArtifact> Artifacts = new Dictionary<string, IBondArtifact>();

    public List<BondEnum> Enums => Artifacts.Values.OfType<BondEnum>().ToList();
    public List<BondStruct> Structs => Artifacts.Values.OfType<BondStruct>().ToList();

    private readonly Regex _enumDefRegex = new Regex(@"^\s*(?i:enum)");
    private readonly Regex _structDefRegex = new Regex(@"^\s*(?i:struct)");
    private IParser _currentParser;

    public bool IsParsing => _currentParser != null;

    public void ProcessLine(string line, string sourceFile) {
      if(_currentParser == null && _structDefRegex.IsMatch(line))
        _currentParser = new StructParser();
      if(_currentParser == null && _enumDefRegex.IsMatch(line))
        _currentParser = new EnumParser();
      if(_currentParser != null && line.Length > 0 && _currentParser.ParseLine(line)) {
        // A name already present, whether it belongs to an enum or a struct, keeps its first
        // definition; the later one is dropped without an error.
        if(!Artifacts.ContainsKey(_currentParser.Result.Identifier)) {
          _currentParser.Result.SourceFile = sourceFile;
          Artifacts.Add(_currentParser.Result.Identifier, _currentParser.Result);
          Console.WriteLine($@"Added object from {sourceFile}: {_currentParser.Result.Identifier}");
        }
        _currentParser = null;
      }
    }

    public void PostProcess() {
      foreach(var bondStruct in Structs.Where(bondStruct => !string.IsNullOrEmpty(bondStruct.BaseClassName))) {
        if(!Artifacts.ContainsKey(bondStruct.BaseClassName)) {
          throw new Exception($"Error in struct '{bondStruct.Identifier}'.  Base class '{bondStruct.BaseClassName}' does not exist");
        }
        // A base name that names an enum passes the key check but makes this cast throw.
        var bc = (BondStruct)Artifacts[bondStruct.BaseClassName];
        bc.HasSubclass = true;
        bondStruct.BaseClass = bc;
      }
    }
  }
}
