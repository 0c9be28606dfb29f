namespace ObvoMex.TagHelpers
{
    /// <summary>
    /// Mask of a grid column: Number renders data-mask "num", any other value but None "price".
    /// </summary>
    public enum ColumnMask
    {
        None,
        Number,
        Price
    }

    /// <summary>
    /// Type of a grid column; any value but String is written lower-cased into data-type.
    /// </summary>
    public enum ColumnType
    {
        String,
        Image
    }

    /// <summary>
    /// Alignment of a grid column; any value but Left is written lower-cased into data-align.
    /// </summary>
    public enum TextAlign
    {
        Left,
        Right,
        Center
    }
}
