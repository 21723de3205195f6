/*
 * Class record with a Name string, Fall, year and a student count, holding collections of
 * activities, attend records, Attendence1 rows, grade activities and subjects.
 */
using System.Collections.Generic;

namespace cmsbeta5.Models
{
    public class Class
    {
        
        /// <summary>
        /// All five collections start empty, so code can add to or enumerate them at once; a setter
        /// can still replace any of them with null.
        /// </summary>
        public Class()
        {
            this.Activities = new HashSet<Activity>();
            this.attends = new HashSet<attend>();
            this.Attendence1 = new HashSet<Attendence1>();
            this.gradeActivities = new HashSet<gradeActivity>();
            this.Subjects = new HashSet<Subject>();
        }

        public string Name { get; set; }
        public string Fall { get; set; }
        public string year { get; set; }
        /// <summary>
        /// TotaStudents is stored on its own; no shown code keeps it in step with any collection.
        /// </summary>
        public int TotaStudents { get; set; }

        public virtual ICollection<Activity> Activities { get; set; }
        public virtual ICollection<attend> attends { get; set; }
        public virtual ICollection<Attendence1> Attendence1 { get; set; }
        public virtual ICollection<gradeActivity> gradeActivities { get; set; }
        public virtual ICollection<Subject> Subjects { get; set; }
    }
}
