/*
 * Plain data record for a driver, holding a company ID and an active flag.
 */
namespace CalvaVan.Classes
{
    public class DriverClass
    {

        public string DriverName { get; set; }
        public string DriverUnique { get; set; }
        public string CompanyID { get; set; }

        public bool Active { get; set;  }

        public string Phone { get; set; }
    }
}
