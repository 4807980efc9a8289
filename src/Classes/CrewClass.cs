/*
 * Plain data record for one crew row. It includes display-only values such as the formatted phone
 * string and the row color, and it has no logic.
 */
namespace CalvaVan.Classes
{
    public class CrewClass
    {
        public string LocationAreaPK { get; set; }
        public string CrewName { get; set; }
        public string OperatorName { get; set; }
        public string MachineBarcode { get; set; }
        public string EmployeePhone { get; set; }

        public string EmployeePhoneFormattedString { get; set; }
        public string MakeModel { get; set; }
        public string HoursWorked { get; set; }

        public string CrewInfoListViewRowColor { get; set; }





    }





}
