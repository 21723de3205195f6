/*
 * Record of a date string, class name and integer Subject, with no Id property.
 */
namespace cmsbeta5.Models
{
    public class Attendence1
    {
        public string Date { get; set; }
        public string ClassName { get; set; }
        public int Subject { get; set; }

        public virtual Class Class { get; set; }
    }
}
