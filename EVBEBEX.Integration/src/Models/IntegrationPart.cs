namespace EVBEBEX.Integration.Models
{
    /// <summary>
    /// Number is an int here, unlike the string Number of a site. When Json.NET reads data with no
    /// number, it is left at 0.
    /// </summary>
    public class IntegrationPart
    {
        /// <summary>
        /// Identificateur unique du port
        /// </summary>
        public object Id { get; set; }

        /// <summary>
        /// Identificateur unique du site propriétaire du port
        /// </summary>
        public object ObjectId { get; set; }

        /// <summary>
        /// Numéro du port
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// Nom du port
        /// </summary>
        public string Name { get; set; }
    }
}
