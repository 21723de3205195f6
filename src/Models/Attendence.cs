/*
 * Record pairing a student id with an integer day id and status, plus its linked attend object.
 */
namespace cmsbeta5.Models
{
    public class Attendence
    {
        public int Id { get; set; }
        public string studentId { get; set; }
        public int dayId { get; set; }
        public int status { get; set; }

        public virtual attend attend { get; set; }
    }
}
