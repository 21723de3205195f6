/*
 * Records the marks a student earned on an activity referenced by its int id.
 */
namespace cmsbeta5.Models
{
    public partial class Marking
    {
        public int Id { get; set; }
        public int activity { get; set; }
        public string studentId { get; set; }
        public int marks { get; set; }
    
        public virtual Student Student { get; set; }
    }
}
