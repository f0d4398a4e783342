/// <summary>
/// Lists the resource kinds, and the shop uses Money as its currency.
/// </summary>
public enum ResourceType
{
    Oil,
    Gas,
    Kerosene,
    Diesel,
    FuelOil,
    Money,
    Water
}
