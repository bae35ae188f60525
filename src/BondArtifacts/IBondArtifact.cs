/*
 * Exposes a parsed artifact's source file and identifier, both settable.
 */
namespace SwiftGen.BondArtifacts
{
    public interface IBondArtifact
    {
        string SourceFile { get; set; }
        string Identifier { get; set; }
    }
}
