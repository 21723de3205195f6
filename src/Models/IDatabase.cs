/*
 * Contract for every data operation the application needs: login checks and account freezing,
 * class and student lookups, activities and their submission and marking, final grades and
 * attendance dates. Callers pass string ids for people and classes and int ids for subjects,
 * activities and dates. They get back model entities, lists, booleans or string arrays.
 */
using System.Collections.Generic;

namespace cmsbeta5.Models
{
    interface IDatabase
    {
        bool isValidLogin(string id, string password);
        void insertLogin(string id, string password, string status, string className);
        Student findStudent(string id);
        List<Subject> findClass(string id);
        List<Student> listOfStudents(string className);
        void assignActivity(string teacherId, string className, string activity, string filepath);
        tcr findTeacher(string id);
        Subject findSubject(string className);
        List<Activity> findActivities(string className);
        void submitAssignment(string studentId, int activityId, string filePath);
        bool findActivity(string studentId, int activityId);
        void markActivity(string studentId, int activityId, int mark);
        void generateActivity(string activityName, string className, int totalMarks);
        void finalGrade(string studentId, string grade, string subjectName, string teacherid);
        Grade getGrades(string studentId);
        string[] getStudentData(string id, int subjectId);
        /// <summary>
        /// Takes a class, a subject and a date split into day, month and year strings, and returns
        /// a bool; the overload below takes a student, an int date id and a mark.
        /// </summary>
        bool insertDate(string className, int subjectId, string day, string month, string year);
        void insertDate(string studentId, int dateId, int mark);
        /// <summary>
        /// Takes the same class, subject and date parts as the bool insertDate and returns the int
        /// that the other overload expects as dateId.
        /// </summary>
        int getDateId(string className, int subjectId, string day, string month, string year);
        List<Attendence> getLastAttendence(string studentId);
        void changePassword(string id, string newPass);
        bool freezeAccount(string id);
        bool unfreezeAccount(string Id);
        List<Login> listOfFreezeAccounts();
        bool resetPassword(string id);
        List<string[]> dataOfAssignments(string teacherId);
        /// <summary>
        /// Takes a list of string arrays of the same type that dataOfAssignments returns.
        /// </summary>
        List<string[]> searchAssignments(string searchTitle, List<string[]> currentFiles);
        int totalActivityMarks(string classId);
        int getStudentActivityMarks(string studentId);

    }
}
