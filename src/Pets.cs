/// <summary>
/// Six pet names, valued zero to five in listed order.
/// </summary>
public enum Pets
{
    Mixed,
    Corgi,
    GoldenHair,
    Chihuahua,
    Greyhound,
    Alaska
}
