using System;
using System.Configuration;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

namespace cmsbeta5.Models
{
    /// <summary>
    /// The site's data context on PostgreSQL; CMS_DB, where set, names another connection string
    /// (the tests' own database).
    /// </summary>
    public class cmsDataBase : DbContext
    {
        public DbSet<Login> Logins { get; set; }
        public DbSet<Student> Students { get; set; }
        public DbSet<Subject> Subjects { get; set; }
        public DbSet<tcr> tcrs { get; set; }
        public DbSet<Activity> Activities { get; set; }
        public DbSet<Assignment> Assignments { get; set; }
        public DbSet<Marking> Markings { get; set; }
        public DbSet<Grade> Grades { get; set; }
        public DbSet<gradeActivity> gradeActivities { get; set; }
        public DbSet<attend> attends { get; set; }
        public DbSet<Attendence> Attendences { get; set; }
        public DbSet<Class> Classes { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options.UseNpgsql(Environment.GetEnvironmentVariable("CMS_DB")
                ?? ConfigurationManager.ConnectionStrings["cmsDataBase"].ConnectionString);
        }

        protected override void OnModelCreating(ModelBuilder b)
        {
            b.Entity<Class>().HasKey(x => x.Name);
            b.Entity<Student>().HasKey(x => x.LoginId);
            b.Entity<tcr>().HasKey(x => x.LoginId);
            b.Entity<Login>().HasOne(x => x.Student).WithOne(x => x.Login).HasForeignKey<Student>(x => x.LoginId);
            b.Entity<Login>().HasOne(x => x.tcr).WithOne(x => x.Login).HasForeignKey<tcr>(x => x.LoginId);
            b.Entity<Login>().HasMany(x => x.Teachers).WithOne(x => x.Login).HasForeignKey(x => x.LoginId);
            // The code sets Id = 22 on every new subject; the database assigns the key.
            b.Entity<Subject>().Property(x => x.Id).Metadata.SetBeforeSaveBehavior(PropertySaveBehavior.Ignore);
            b.Entity<Subject>().HasOne(x => x.Class).WithMany(x => x.Subjects).HasForeignKey(x => x.ClassName);
            b.Entity<Subject>().HasOne(x => x.tcr).WithMany(x => x.Subjects).HasForeignKey(x => x.TeacherId);
            b.Entity<Activity>().HasOne(x => x.tcr).WithMany(x => x.Activities).HasForeignKey(x => x.teacherId);
            b.Entity<Activity>().HasOne(x => x.Class).WithMany(x => x.Activities).HasForeignKey(x => x.className);
            b.Entity<Table>().HasOne(x => x.Activity).WithMany(x => x.Tables).HasForeignKey(x => x.activityId);
            b.Entity<Table>().HasOne(x => x.Student).WithMany(x => x.Tables).HasForeignKey(x => x.studentId);
            b.Entity<Assignment>().HasOne(x => x.Student).WithMany(x => x.Assignments).HasForeignKey(x => x.studentId);
            b.Entity<Marking>().HasOne(x => x.Student).WithMany(x => x.Markings).HasForeignKey(x => x.studentId);
            b.Entity<Grade>().HasOne(x => x.Student).WithMany(x => x.Grades).HasForeignKey(x => x.studentId);
            b.Entity<Grade>().HasOne(x => x.Subject).WithMany(x => x.Grades).HasForeignKey(x => x.subjectName);
            b.Entity<Grade>().HasOne(x => x.tcr).WithMany(x => x.Grades).HasForeignKey(x => x.teacherId);
            b.Entity<gradeActivity>().HasOne(x => x.Class).WithMany(x => x.gradeActivities).HasForeignKey(x => x.className);
            b.Entity<attend>().HasOne(x => x.Class).WithMany(x => x.attends).HasForeignKey(x => x.className);
            b.Entity<attend>().HasOne(x => x.Subject).WithMany(x => x.attends).HasForeignKey(x => x.subjectId);
            b.Entity<Attendence>().HasOne(x => x.attend).WithMany(x => x.Attendences).HasForeignKey(x => x.dayId);
            b.Entity<Attendence1>().HasKey(x => new { x.Date, x.ClassName, x.Subject });
            b.Entity<Attendence1>().HasOne(x => x.Class).WithMany(x => x.Attendence1).HasForeignKey(x => x.ClassName);
        }
    }
}
