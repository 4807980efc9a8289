/*
 * Holds a user name with three date and message pairs, plus a helper that filters a string down to
 * ASCII letters, digits, period, underscore and space.
 */
using System.Text;
using System.Text.Json;

namespace CalvaVan.Classes
{
    public class ClassMain
    {




        public string UserName { get; set; }
        public string DateMessage { get; set; }
        public string DateMessage1 { get; set; }
        public string DateMessage2 { get; set; }
        public string Message { get; set; }
        public string Message1 { get; set; }
        public string Message2 { get; set; }
        /// <summary>
        /// Example: "Ünit #5-b" becomes "nit 5b". Every other character, including accented
        /// letters, is dropped. A null argument throws when the foreach runs.
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '.' || c == '_' || c == ' ')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }




    }







}
