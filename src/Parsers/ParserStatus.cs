/*
 * Lists the stages of line-by-line schema parsing, ending at Done.
 */
namespace SwiftGen.Parsers
{
    public enum ParserStatus
    {
        AwaitingDeclaration,
        AwaitingScopeOpen,
        CollectingValues,
        Done
    }
}
