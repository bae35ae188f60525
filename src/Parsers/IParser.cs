using SwiftGen.BondArtifacts;

namespace SwiftGen.Parsers
{
    /// <summary>
    /// Receives a schema one line at a time. ParseLine tells whether the artifact is complete.
    /// </summary>
    internal interface IParser
    {
        bool ParseLine(string input);
        IBondArtifact Result { get; }
    }
}
