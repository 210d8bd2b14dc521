namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory
{
    /// <summary>
    /// Within this namespace this name hides System.TypeCode. Values start at 1, so a default of 0
    /// matches no member.
    /// </summary>
    public enum TypeCode
    {
        /// <summary>
        /// Ordinary tree
        /// </summary>
        OrdinaryTree = 1,

        /// <summary>
        /// Standard tree
        /// </summary>
        Standard = 2,

        /// <summary>
        /// Environmental tree
        /// </summary>
        EnvironmentalTree = 3,

        /// <summary>
        /// Logging residue
        /// </summary>
        LoggingResidue = 4
    }
}
