/*
 * Stores a file path for a student and an activity, with navigation to both entities.
 */
namespace cmsbeta5.Models
{
    public partial class Table
    {
        public int Id { get; set; }
        public string filepath { get; set; }
        public string studentId { get; set; }
        public int activityId { get; set; }
    
        public virtual Activity Activity { get; set; }
        public virtual Student Student { get; set; }
    }
}
