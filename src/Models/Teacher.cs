/*
 * Entity with a name and pay scale, linked to its Login by LoginId.
 */
namespace cmsbeta5.Models
{
    public partial class Teacher
    {
        public int Id { get; set; }
        public string LoginId { get; set; }
        public string Name { get; set; }
        public int PayScale { get; set; }
    
        public virtual Login Login { get; set; }
    }
}
