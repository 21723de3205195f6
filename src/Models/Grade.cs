/*
 * Entity for one grade record, tying a student, a subject and a tcr together through key fields
 * and virtual navigation properties.
 */
namespace cmsbeta5.Models
{
    public partial class Grade
    {
        public int Id { get; set; }
        public string studentId { get; set; }
        public string grade1 { get; set; }
        /// <summary>
        /// Holds an int, unlike the string keys beside it.
        /// </summary>
        public int subjectName { get; set; }
        public string teacherId { get; set; }
    
        public virtual Student Student { get; set; }
        public virtual Subject Subject { get; set; }
        public virtual tcr tcr { get; set; }
    }
}
