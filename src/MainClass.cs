/*
 * Command-line entry point for the whole run. ParseCommandLineArgs must come first because the
 * static directory properties it sets drive every path. Main then feeds each line of every *.bond
 * file in the input directory to one Lexer and calls PostProcess once all files are read. It then
 * writes a Swift file per struct and enum, plus an Objective-C .h and .mm file per struct.
 */
using System;
using System.IO;
using System.Linq;
using SwiftGen.BondArtifacts;
using SwiftGen.Generators;

namespace SwiftGen {
  public class MainClass {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static string _inputDirectory = string.Empty;
    protected static string InputDirectory {
      get {
        return _inputDirectory;
      }
      set {
        _inputDirectory = value;
      }
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static string _outputDirectory = string.Empty;
    protected static string OutputDirectory {
      get {
        return _outputDirectory;
      }
      set {
        _outputDirectory = value;
      }
    }
    /// <summary>
    /// With no --output-dir these are the relative paths swift/ and objc/ under the working
    /// directory; with out/ they become out/swift/ and out/objc/.
    /// </summary>
    protected static string SwiftOutputDirectory => OutputDirectory + "swift/";
    protected static string ObjCOutputDirectory => OutputDirectory + "objc/";

    public static void Main(string[] args) {
      ParseCommandLineArgs(args);
      var dirInfo = !string.IsNullOrEmpty(InputDirectory) ? new DirectoryInfo(InputDirectory) : new DirectoryInfo(Directory.GetCurrentDirectory());
      if (!string.IsNullOrEmpty(OutputDirectory) && !Directory.Exists(OutputDirectory)) Directory.CreateDirectory(OutputDirectory);
      if(!Directory.Exists(SwiftOutputDirectory)) Directory.CreateDirectory(SwiftOutputDirectory);
      if(!Directory.Exists(ObjCOutputDirectory)) Directory.CreateDirectory(ObjCOutputDirectory);

      var lexer = new Lexer();
      
      // GetFiles with a pattern searches only the top directory. Because Lexer keeps the first of
      // two artifacts with the same name, which definition wins follows the order in which files
      // are returned.
      foreach (var bondFileInfo in dirInfo.GetFiles("*.bond")) {
        using var fileStream = bondFileInfo.OpenRead();
        using var fileReader = new StreamReader(fileStream);

        while(!fileReader.EndOfStream) {
          lexer.ProcessLine(fileReader.ReadLine().Trim(), bondFileInfo.Name);
        }
      }
      lexer.PostProcess();

      foreach (var bondStruct in lexer.Structs) {
        using (var fileStream = new FileStream(SwiftOutputDirectory + bondStruct.Identifier + ".swift", FileMode.Create)) {
          using(var streamWriter = new StreamWriter(fileStream)) {
            var generator = new SwiftClassGenerator(bondStruct);
            // TextWriter.Write(object) writes the generator's ToString(), so each generator
            // produces its whole file text that way; FileMode.Create overwrites earlier output.
            streamWriter.Write(generator);
          }
        }
      }

      foreach (var bondEnum in lexer.Enums) {
        // Structs and enums share swift/, but Lexer never keeps two artifacts with one name, so
        // these file names do not collide.
        using (var fileStream = new FileStream(SwiftOutputDirectory + bondEnum.Identifier + ".swift", FileMode.Create)) {
          using (var streamWriter = new StreamWriter(fileStream)) {
            var generator = new SwiftEnumGenerator(bondEnum);
            streamWriter.Write(generator);
          }
        }
      }

      foreach(var bondStruct in lexer.Structs) {
        using(var fileStream = new FileStream(ObjCOutputDirectory + bondStruct.DtoIdentifier + ".h", FileMode.Create)) {
          using(var streamWriter = new StreamWriter(fileStream)) {
            var generator = new ObjCHeaderGenerator(bondStruct);
            streamWriter.Write(generator);
          }
        }
      }

      foreach (var bondStruct in lexer.Structs) {
        using (var fileStream = new FileStream(ObjCOutputDirectory + bondStruct.DtoIdentifier + ".mm", FileMode.Create)) {
          using (var streamWriter = new StreamWriter(fileStream)) {
            var generator = new ObjCImplementationGenerator(bondStruct);
            streamWriter.Write(generator);
          }
        }
      }
    }

    /// <summary>
    /// The first argument not starting with '-' becomes the input directory. '--output-dir=out',
    /// with the prefix matched case-insensitively, sets out/, adding the trailing slash that the
    /// path concatenations rely on.
    /// </summary>
    private static void ParseCommandLineArgs(string[] args) {
      var arg = args.FirstOrDefault(a => !a.StartsWith("-"));
      if (arg != null) {
        InputDirectory = arg;
      }
      var option = args.FirstOrDefault(a => a.ToLower().StartsWith("--output-dir="));
      if (option != null) {
        OutputDirectory = option.Substring(option.IndexOf('=') + 1);
        if (!OutputDirectory.EndsWith("/"))
          OutputDirectory += "/";
      }
    }
  }
}
