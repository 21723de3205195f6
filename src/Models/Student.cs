/*
 * Student entity keyed by its login id, with a class name and collections of assignments, grades,
 * markings and Table rows.
 */
namespace cmsbeta5.Models
{
    using System.Collections.Generic;
    
    public partial class Student
    {
        public Student()
        {
            // Each collection starts as an empty HashSet, so callers can add to it without a null
            // check.
            this.Assignments = new HashSet<Assignment>();
            this.Grades = new HashSet<Grade>();
            this.Markings = new HashSet<Marking>();
            this.Tables = new HashSet<Table>();
        }
    
        public string LoginId { get; set; }
        public string ClassName { get; set; }
    
        public virtual ICollection<Assignment> Assignments { get; set; }
        public virtual ICollection<Grade> Grades { get; set; }
        public virtual Login Login { get; set; }
        public virtual ICollection<Marking> Markings { get; set; }
        public virtual ICollection<Table> Tables { get; set; }
    }
}
