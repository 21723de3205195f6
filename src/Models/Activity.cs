/*
 * Activity record tying a teacher and a class to a description, a file path and related Table
 * entries.
 */
using System.Collections.Generic;

namespace cmsbeta5.Models
{
    public class Activity
    {
        public Activity()
        {
            // The set starts empty, so callers can add Tables right away with no null check.
            this.Tables = new HashSet<Table>();
        }

        public int Id { get; set; }
        public string teacherId { get; set; }
        public string className { get; set; }
        public string description { get; set; }
        public string filePath { get; set; }

        public virtual tcr tcr { get; set; }
        public virtual Class Class { get; set; }
        public virtual ICollection<Table> Tables { get; set; }
    }
}
