/*
 * Account record holding id, password and status, with navigation to a Student, a tcr and many
 * Teacher rows.
 */
namespace cmsbeta5.Models
{
    using System.Collections.Generic;
    
    public partial class Login
    {
        public Login()
        {
            // Never null; starts empty.
            this.Teachers = new HashSet<Teacher>();
        }
    
        public string Id { get; set; }
        public string Password { get; set; }
        public string Status { get; set; }
    
        public virtual Student Student { get; set; }
        public virtual tcr tcr { get; set; }
        public virtual ICollection<Teacher> Teachers { get; set; }
    }
}
