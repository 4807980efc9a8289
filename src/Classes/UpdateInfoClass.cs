/*
 * Carries contact, identification and employer details for one person, all as plain string
 * properties.
 */
using Newtonsoft.Json;

namespace CalvaVan.Classes
{
    public class UpdateInfoClass
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }
        /// <summary>
        /// Birthdate is text rather than DateTime, so its format is whatever the caller or server
        /// supplies.
        /// </summary>
        public string Birthdate { get; set; }

        public string AirportID { get; set; }
        public string DriversID { get; set; }
        public string PrimaryPhone { get; set; }
        public string SecondaryPhone { get; set; }
        public string EmergencyContact { get; set; }
        public string EmergencyContactNumber { get; set; }
        public string CompanyName { get; set; }

    }
}
