namespace EVBEBEX.Integration.Models
{
    /// <summary>
    /// Modèle qui contient les informations de base d'un utilisateur
    /// </summary>
    public class IntegrationUser
    {
        /// <summary>
        /// Identificateur unique de l'utilisateur
        /// </summary>
        public object Id { get; set; }

        /// <summary>
        /// Identificateur unique du site sur EVBEBEX
        /// </summary>
        public object ObjectId { get; set; }

        /// <summary>
        /// Nom de l'utilisateur
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Rôle de l'utilisateur
        /// </summary>
        public string Role { get; set; }

        /// <summary>
        /// Ville de l'utilisateur
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Adresse Postale de l'utilisateur
        /// </summary>
        public string Adds { get; set; }

        /// <summary>
        /// Numéro de clé de l'utilisateur
        /// </summary>
        public int KeyNumber { get; set; }

        /// <summary>
        /// Numéro de téléphone cellulaire de l'utilisateur
        /// </summary>
        public string PhoneMobile { get; set; }

        /// <summary>
        /// Numéro de téléphone résidentiel de l'utilisateur
        /// </summary>
        public string PhoneHome { get; set; }

        /// <summary>
        /// Numéro de téléphone du travail de l'utilisateur
        /// </summary>
        public string PhoneWork { get; set; }
    }
}
