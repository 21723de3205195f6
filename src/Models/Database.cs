/*
 * Reads and writes the school-management data through a single cmsDataBase context held in a
 * field: logins with hashed passwords, students, teachers, subjects, activities and submitted
 * assignments, marks, grades and attendance. Each write method builds one entity, adds it to its
 * set and calls SaveChanges straight away, so a later call on the same instance sees the change.
 * Freezing an account appends "freeze" to Login.Status, and listOfFreezeAccounts and
 * unfreezeAccount find frozen accounts by that text. Attendance needs an order of calls:
 * insertDate for the class day first, then getDateId for that day's Id, then the per-student
 * insertDate overload for each student.
 */
namespace cmsbeta5.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Helpers;
    
    public class Database : IDatabase
    {
        /// <summary>
        /// Shared by every method for the life of this instance; the entities it returns stay
        /// tracked, which is why freezeAccount, resetPassword and changePassword can edit a row and
        /// call SaveChanges without adding it again.
        /// </summary>
        cmsDataBase context = new cmsDataBase();
        public bool isValidLogin(string id, string password)
        {
            // The Id filter runs in the database; ToList then brings those rows into memory so
            // Crypto.VerifyHashedPassword can check each stored hash. A null password matches no
            // row, so the method returns false.
            List<Login> temp = context.Logins.Where(x => x.Id.Equals(id)).ToList().Where(y => password != null && Crypto.VerifyHashedPassword(y.Password, password)).ToList();
            if (temp.Count() > 0)
                return true;
            return false;
        }
        /// <summary>
        /// Writes a Student and a Login with the same id in one SaveChanges call. The password is
        /// stored only as a Crypto.HashPassword hash, and status is stored as given, so it should
        /// hold "student" or "teacher" for unfreezeAccount to restore it.
        /// </summary>
        public void insertLogin(string id, string password,string status, string className)
        {
            Login temp = new Login();
            Student tempStudent = new Student();
            tempStudent.LoginId = id;
            tempStudent.ClassName = className;
            temp.Id = id;
            temp.Password = Crypto.HashPassword(password);
            temp.Status = status;
            context.Students.Add(tempStudent);
            context.Logins.Add(temp);
            context.SaveChanges();
        }
        public Student findStudent(string id)
        {
            // The first query only checks that a student exists, so an unknown id returns null
            // instead of making First throw.
            var isExsist = from x in context.Students where x.LoginId == id select x;
            if (isExsist.Count() == 0)
            {
                return null;
            }
            else
            {
                var temp = from x in context.Students
                           where x.LoginId == id
                           select x;
                return temp.First();   
            }
        }
        /// <summary>
        /// Reads the student's class, then copies every subject of that class into the list. First
        /// throws InvalidOperationException when no student has this login id.
        /// </summary>
        public List<Subject> findClass(string id)
        {
            var temp = from x in context.Students
                       where x.LoginId == id
                       select x;
            var student = temp.First();
            var subjects = from x in context.Subjects
                     where x.ClassName == student.ClassName
                     select x;
            List<Subject> list = new List<Subject>();
            foreach (var x in subjects)
            {
                list.Add(x);
            }
            return list;
        }
        /// <summary>
        /// Returns just one of the class's subjects, or null when the class has none.
        /// </summary>
        public Subject findSubject(string className)
        {
            var subjects=from x in context.Subjects
            where x.ClassName == className
            select x;
            if (subjects.Count() > 0)
                return subjects.First();
            return null;
        }
        /// <summary>
        /// Returns null, not an empty list, when the class has no subjects and also when it has
        /// subjects but no students, so callers must check for null.
        /// </summary>
        public List<Student> listOfStudents(string className)
        {
            List<Student> list = new List<Student>();
            var subjects = from x in context.Subjects
                     where x.ClassName==className
                     select x;
            if (subjects.Count() > 0)
            {
                var students = from x in context.Students
                          where x.ClassName == className
                          select x;
                if (students.Count() > 0)
                {
                    foreach (Student student in students)
                    {
                        list.Add(student);
                    }
                    return list;
                }
                return null;
            }
            return null;
        }
        /// <summary>
        /// First throws when no teacher row has this login id.
        /// </summary>
        public tcr findTeacher(string id)
        {
            var db = from x in context.tcrs
                     where x.LoginId.Equals(id)
                     select x;
            return db.First();
        }
        public void assignActivity(string teacherId, string className, string activity,string filepath)
        {
            Activity temp = new Activity();
            temp.teacherId = teacherId;
            temp.className = className;
            temp.description = activity;
            temp.filePath = filepath;
            context.Activities.Add(temp);
            context.SaveChanges();
        }
        /// <summary>
        /// Returns null rather than an empty list when the class has no activities.
        /// </summary>
        public List<Activity> findActivities(string className)
        {
            List<Activity> list = new List<Activity>();
            var db = from x in context.Activities
                where x.className==className
                select x;
            if (db.Count() < 1)
            {
                return null;
            }
            foreach (var q in db)
            {
                list.Add(q);
            }
            return list;
        }
        public void submitAssignment(string studentId, int activityId, string filePath)
        {
           Assignment temp = new Assignment();
           temp.activityId = activityId;
           temp.studentId = studentId;
           temp.filepath = filePath;
           context.Assignments.Add(temp);
           context.SaveChanges();
        }
        /// <summary>
        /// Tells whether this student already has an Assignment row for the activity, meaning a
        /// file was submitted.
        /// </summary>
        public bool findActivity(string studentId, int activityId)
        {
            var temp = from x in context.Assignments
                       where x.studentId == studentId && x.activityId == activityId
                       select x;
            if (temp.Count() > 0)
            {
                return true;
            }
            return false;   
        }
        public void markActivity(string studentId, int activityId,int mark)
        {
            Marking temp = new Marking();
            temp.studentId = studentId;
            temp.activity = activityId;
            temp.marks = mark;
            context.Markings.Add(temp);
            context.SaveChanges();
        }
        public void finalGrade(string studentId, string grade, string subjectName,string teacherid)
        {
            Grade temp = new Grade();
            temp.studentId = studentId;
            temp.grade1 = grade;
            temp.teacherId = teacherid;
            // The subjectName column gets the subject's numeric Id, found by teacher and subject
            // name; First throws when this teacher has no subject of that name.
            temp.subjectName = context.Subjects.Where(x=>x.TeacherId==teacherid && x.Name==subjectName).First().Id;
            context.Grades.Add(temp);
            context.SaveChanges();
        }
        public void generateActivity(string activityName, string className, int totalMarks)
        {
            gradeActivity temp = new gradeActivity();
            temp.ActivityName = activityName;
            temp.className = className;
            temp.totalMarks = totalMarks;
            context.gradeActivities.Add(temp);
            context.SaveChanges();

        }
        public Grade getGrades(string studentId)
        {
            var temp = from x in context.Grades
                       where x.studentId == studentId
                       select x;
            // Returns only one grade row for the student, or null when there is none.
            return temp.FirstOrDefault();
        }
        public string[] getStudentData(string id,int subject)
        {
            // Only slots 0 to 2 are filled: subject name, grade text (null when ungraded), and
            // attendance percentage as a string.
            string[] data = new string[100];
            // First throws when no subject has this Id.
            Subject sub = context.Subjects.Where(x => x.Id == subject).First();
            data[0] = sub.Name;
            var grades=from x in context.Grades
                    where x.studentId==id && x.subjectName==sub.Id
                    select x;
            var grade = grades.FirstOrDefault();
            data[1] = grade == null ? null : grade.grade1;

            var subjectDays = from x in context.attends
                         where x.subjectId == sub.Id
                         select x;
            List<attend> days = new List<attend>();
            foreach(var day in subjectDays)
            {
                days.Add(day);
            }


            var temp = from x in context.Attendences
                       where x.studentId == id
                       select x;
            
            // Counts this student's attendance records whose day belongs to the subject and whose
            // status is 1, which is the value counted as present.
            var present = 0;
            foreach(var i in temp)
            {
                foreach (var j in days)
                {
                    if (i.dayId == j.Id)
                    {
                        if (i.status == 1)
                        {
                            present++;
                        }
                    }
                }
            }
            if (present != 0)
            {
                // Integer division truncates: 7 present out of 9 subject days gives 700 / 9 = 77.
                // This branch runs only when present is not zero, and a present record needs a
                // subject day, so the divisor is at least 1.
                present = present * 100 / subjectDays.Count();
                data[2] = present.ToString();
            }
            else
                data[2] = present.ToString();
            return data;

        }
        /// <summary>
        /// Returns false without inserting when the same class, subject and date already exist.
        /// Day, month and year are compared as exact strings, so "5" and "05" count as different
        /// days.
        /// </summary>
        public bool insertDate(string className, int subjectId, string day, string month,string year)
        {
            var temp = from x in context.attends
                       where x.className == className && x.subjectId == subjectId && x.day == day && x.month == month && x.year==year
                       select x;
            if (temp.Count() > 0)
                return false;
            attend one = new attend();
            one.className = className;
            one.subjectId = subjectId;
            one.day = day;
            one.month = month;
            one.year = year;
            context.attends.Add(one);
            context.SaveChanges();
            return true;
        }
        /// <summary>
        /// Records one student's status for the attend row dateId; getStudentData counts a mark of
        /// 1 as present.
        /// </summary>
        public void insertDate(String studentId, int dateId, int mark)
        {
            Attendence one = new Attendence();
            one.dayId = dateId;
            one.studentId = studentId;
            one.status = mark;
            context.Attendences.Add(one);
            context.SaveChanges();


        }
        /// <summary>
        /// Call after the first insertDate overload; First throws when no matching day exists.
        /// </summary>
        public int getDateId(string className, int subjectId, string day, string month, string year)
        {
            var temp = from x in context.attends
                       where x.className == className && x.subjectId == subjectId && x.day == day && x.month==month && x.year==year
                       select x;
            attend final = temp.First();
            return final.Id;
        }
        public bool freezeAccount(string id)
        {
            var temp = from x in context.Logins
                       where x.Id==id
                       select x;
            // First throws InvalidOperationException when no login has this id.
            Login l1 = temp.First();
            if (l1 != null)
            {
                // Appends rather than replaces, so "student" becomes "studentfreeze" and the
                // original role can be recovered later.
                l1.Status += "freeze";
                context.SaveChanges();
                return true;
            }
            return false;
        }
        public List<Login> listOfFreezeAccounts()
        {
            // Any status that contains "freeze" anywhere counts as frozen.
            var temp = context.Logins.Where(x => x.Status.Contains("freeze"));
            List<Login> l1 = new List<Login>();
            foreach (var v in temp)
            {
                l1.Add(v);
            }
            return l1;
        }
        public bool resetPassword(string id)
        {
            var temp = from x in context.Logins
                       where x.Id == id
                       select x;
            Login log = temp.FirstOrDefault();
            if (log == null)
                return false;
            // Sets the account to the hash of one fixed string; unknown ids return false without a
            // change.
            log.Password = Crypto.HashPassword("RESET_PASSWORD_PLACEHOLDER");
            context.SaveChanges();
            return true;

        }
        public bool unfreezeAccount(string Id)
        {
            var temp = from x in context.Logins
                       where x.Id == Id
                       select x;
            Login log = temp.FirstOrDefault();
            // Returns false when the login is missing or its status does not contain "freeze".
            if (log != null && log.Status.Contains("freeze"))
            {
                // Status is rebuilt from the role text: "studentfreeze" becomes "student", and any
                // other frozen status becomes "teacher".
                if (log.Status.Contains("student"))
                {
                    log.Status = "student";
                }
                else
                {
                    log.Status = "teacher";
                }
                context.SaveChanges();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns every attendance record of the student, not only recent ones, and null when
        /// there are none.
        /// </summary>
        public List<Attendence> getLastAttendence(string studentId)
        {
            var temp = from x in context.Attendences
                       where x.studentId == studentId
                       select x;
            if (temp.Count() < 1)
            {
                return null;
            }
            List<Attendence> d = new List<Attendence>();
            foreach (Attendence xx in temp)
            {
                d.Add(xx);
            }
            return d;
        }
        public void changePassword(string loginId, string newPass)
        {
            var temp = from x in context.Logins
                       where x.Id == loginId
                       select x;
            // First throws when the login id is unknown.
            Login l1 = temp.First();
            l1.Password = Crypto.HashPassword(newPass);
            context.SaveChanges();
        }
        public List<string[]> dataOfAssignments(string teacherId)
        {
                List<string[]> rows = new List<string[]>();
            
                var temp = from x in context.Activities
                           where x.teacherId==teacherId
                           select x;
                // The activities are read into a list first, so each nested Assignments query runs
                // after the outer read has finished. Each submission adds one row of [student id,
                // activity description, class name].
                foreach(var x in temp.ToList()){
                    var assignments = from y in context.Assignments
                    where y.activityId == x.Id
                    select y;
                    foreach(var y in assignments) {
                        string[] row = new string[3];
                        row[0] = y.studentId;
                        row[1] = x.description;
                        row[2] = x.className;
                        rows.Add(row);
                    }
                }
            return rows;
        }
        public string[] getPreviousDate(string className)
        {
            var days = from x in context.attends
                          where x.className == className
                          select x;
            // Slots 0 and 1 hold the day and month of the class's highest-Id attend row, and slots
            // 2 and 3 hold the one before it; slots stay null when fewer rows exist.
            string[] prev= new string[4];

            List<attend> dayList = new List<attend>();
            foreach (var v in days.OrderBy(x => x.Id))
            {
                dayList.Add(v);
            }
            if (dayList.Count > 0)
            {
                var last = dayList[dayList.Count - 1];
                prev[0] = last.day;
                prev[1] = last.month;
            }
            if (dayList.Count > 1)
            {
                var beforeLast = dayList[dayList.Count - 2];
                prev[2] = beforeLast.day;
                prev[3] = beforeLast.month;
            }
            return prev;
        }
        public List<string[]> searchAssignments(string searchTitle, List<string[]> currentFiles)
        {
            List<string[]> newList = new List<string[]>();
            // A null search returns the caller's list itself, unfiltered.
            if (searchTitle == null)
            {
                return currentFiles;
            }
            // Keeps a row when any cell contains any space-separated word, with case-sensitive
            // matching. For "lab 3", a row whose description holds "lab" is kept. Two spaces in a
            // row produce an empty word, which every cell contains.
            string[] splitted=searchTitle.Split(' ');
            foreach (string[] v in currentFiles)
            {
                for (int i=0;i<v.Length;i++)
                    for(int j = 0; j < splitted.Length; j++)
                    {
                        if(v[i].Contains(splitted[j]))
                        {
                            newList.Add(v);
                            // Pushing i past the end stops the outer loop, and break stops the
                            // inner one, so each row is added at most once.
                            i = v.Length;
                            break;
                        }
                    }
                
                
            }
            return newList;
        }
        public int totalActivityMarks(string classId)
        {
            // Sums totalMarks over all graded activities of the class; gives 0 when it has none.
            var temp = from x in context.gradeActivities
                       where x.className == classId
                       select x;
            int sum = 0;
            foreach(var y in temp)
            {
                sum += y.totalMarks;
            }
            return sum;
        }
        public int getStudentActivityMarks(string studentId)
        {
            // Sums the student's marks across every activity of every class, giving 0 when none
            // are recorded.
            var temp = from x in context.Markings
                       where x.studentId == studentId
                       select x;
            int sum = 0;
            foreach (Marking xx in temp)
            {
                sum += xx.marks;
            }
            return sum;
        }
    }

}
