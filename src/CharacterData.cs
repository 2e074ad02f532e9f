/// <summary>
/// One character entry read from the character JSON: its ID, sprite resource names, sale type and
/// coin price.
/// </summary>
public class CharacterData
{
    public int CharacterId { get; set; }
    public string ResourceFileName_Select { get; set; }
    public string ResourceFileName_Play { get; set; }
    public string ResourceFileName_Play_Tail { get; set; } 
    public int SellType { get; set; }
    public int Coin { get; set; }
}
