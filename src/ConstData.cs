/// <summary>
/// Inclusive range of character IDs that the store scans when it looks up slot buttons by name.
/// </summary>
public class ConstData
{
    public const int startCharacterId = 10000;
    public const int endCharacterId = 10008;
}
