/*
 * Assignment record: a file path, a student id string with its Student, and an activity id.
 */
namespace cmsbeta5.Models
{
    public class Assignment
    {
        public int Id { get; set; }
        public string filepath { set; get; }
        public string studentId { set; get; }
        public int activityId { set; get; }

        public virtual Student Student { set; get; }
    }
}
