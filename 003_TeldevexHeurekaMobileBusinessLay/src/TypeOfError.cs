namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory
{
    /// <summary>
    /// None is declared first, so a default-initialised value means no error.
    /// </summary>
    public enum TypeOfError
    {
        /// <summary>
        /// Ingen feltyp
        /// </summary>
        None,

        /// <summary>
        /// Allvarligt fel som  ska åtgärdas
        /// </summary>
        Error,

        /// <summary>
        /// Varning för felaktig datainmatning
        /// </summary>
        Warning,

        /// <summary>
        /// Information om felaktig datainmatning men som inte hindrar vidare inmatning
        /// </summary>
        Information
    };
}
