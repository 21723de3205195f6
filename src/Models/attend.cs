/*
 * Record of a day, month and year as strings, with a class name and subject id, linked to its
 * Class, Subject and Attendence entries.
 */
using System.Collections.Generic;

namespace cmsbeta5.Models
{
    public class attend
    {
        public attend()
        {
            this.Attendences = new HashSet<Attendence>();
        }

        public int Id { get; set; }
        /// <summary>
        /// The date parts are plain strings, so nothing here checks that they form a valid date.
        /// </summary>
        public string day { get; set; }
        public string month { get; set; }
        public string year { get; set; }
        public string className { get; set; }
        public int subjectId { get; set; }

        public virtual Class Class { get; set; }
        public virtual Subject Subject { get; set; }
        public virtual ICollection<Attendence> Attendences { get; set; }
    }
}
