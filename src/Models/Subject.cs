/*
 * Subject row holding a name plus TeacherId and ClassName keys, with navigation to Class, tcr,
 * grades and attends rows.
 */
namespace cmsbeta5.Models
{
    using System.Collections.Generic;
    
    public partial class Subject
    {
        public Subject()
        {
            // Both collections start empty, so they are never null on a new Subject.
            this.attends = new HashSet<attend>();
            this.Grades = new HashSet<Grade>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public string TeacherId { get; set; }
        public string ClassName { get; set; }
    
        public virtual ICollection<attend> attends { get; set; }
        public virtual Class Class { get; set; }
        public virtual ICollection<Grade> Grades { get; set; }
        public virtual tcr tcr { get; set; }
    }
}
