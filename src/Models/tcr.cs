/*
 * Entity keyed by LoginId with a name and pay scale, linked to a Login and holding collections of
 * activities, grades and subjects.
 */
namespace cmsbeta5.Models
{
    using System.Collections.Generic;
    
    public partial class tcr
    {
        public tcr()
        {
            // All three collections start as empty HashSets, so a new tcr never has a null
            // collection.
            this.Activities = new HashSet<Activity>();
            this.Grades = new HashSet<Grade>();
            this.Subjects = new HashSet<Subject>();
        }
    
        public string LoginId { get; set; }
        public string Name { get; set; }
        public int PayScale { get; set; }
    
        public virtual ICollection<Activity> Activities { get; set; }
        public virtual ICollection<Grade> Grades { get; set; }
        public virtual Login Login { get; set; }
        public virtual ICollection<Subject> Subjects { get; set; }
    }
}
