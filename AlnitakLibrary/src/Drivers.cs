namespace AlnitakLibrary
{
    /// <summary>
    /// The kinds of unit: FlipFlat answers the ping with product number 99 (cover and lamp),
    /// DustCover with 98 (cover only), FlatMan with 10, 15 or 19 (lamp only) and XL2 with 20.
    /// </summary>
    public enum Drivers
    {
        FlipFlat,
        DustCover,
        FlatMan,
        XL2
    }
}
