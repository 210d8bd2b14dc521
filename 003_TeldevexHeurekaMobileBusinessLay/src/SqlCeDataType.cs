namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory
{
    /// <summary>
    /// No member has an explicit value, so each integer follows declaration order. Inserting or
    /// reordering members changes every later value.
    /// </summary>
    public enum SqlCeDataType
    {
        /// <summary>
        /// Stores 8-bit unsigned integers.
        /// </summary>
        bitCE,

        /// <summary>
        /// Stores 16-bit unique identifiers.
        /// </summary>
        uniqueidentifierCE,

        /// <summary>
        /// Stores 16-bit signed integers.
        /// </summary>
        smallintCE,

        /// <summary>
        /// Stores 32-bit signed integers.
        /// </summary>
        intCE,

        /// <summary>
        /// Stores date and time data ranging in value from January 1, 1753 to December 31, 9999..
        /// </summary>
        datetimeCE,

        /// <summary>
        /// Stores floating-point number data ranging from -1.79E +308 through 1.79E +308.
        /// </summary>
        floatCE,

        /// <summary>
        /// Stores variable-length string data.
        /// </summary>
        nvarcharCE,

        /// <summary>
        /// Stores floating-point number data ranging from -3.40E + 38 through 3.40E + 38.
        /// </summary>
        realCE
    }
}
