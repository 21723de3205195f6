/*
 * Defines a named activity for a class with its total marks, linked to Class.
 */
namespace cmsbeta5.Models
{
    public partial class gradeActivity
    {
        public int Id { get; set; }
        public string ActivityName { get; set; }
        public string className { get; set; }
        public int totalMarks { get; set; }
    
        public virtual Class Class { get; set; }
    }
}
