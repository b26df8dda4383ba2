using System;

namespace EVBEBEX.Integration.Models
{
    /// <summary>
    /// Modèle qui contient les informations de base d'un site
    /// </summary>
    public class IntegrationObject
    {
        /// <summary>
        /// Identificateur unique du site sur le client
        /// </summary>
        public object Id { get; set; }

        /// <summary>
        /// Numéro du site
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Nom du site
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Région du site
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// Ville du site
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Adresse du site
        /// </summary>
        public string Adds { get; set; }

        /// <summary>
        /// Type du site
        /// </summary>
        public string ObjectType { get; set; }

        /// <summary>
        /// Numéro de téléphone du site
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Description du site
        /// </summary>
        public string Description { get; set; }
    }
}
