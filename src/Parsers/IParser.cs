using SwiftGen.BondArtifacts;

namespace SwiftGen.Parsers
{
    /// <summary>
    /// Receives a schema one line at a time. ParseLine tells whether the line was accepted.
    /// </summary>
    internal interface IParser
    {
        bool ParseLine(string input);
        IBondArtifact Result { get; }
    }
}
