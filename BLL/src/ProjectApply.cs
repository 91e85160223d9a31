/*
 * Saves a project application across several tables: the project detail row keyed by Xmbh, plus
 * summary, task-division, spending and task-budget rows that arrive as lists. Each list is written
 * by first deleting stored rows for the keys it contains and then inserting its entries, so a
 * resubmission replaces earlier data instead of adding to it. The DAL objects are fields created
 * with the instance and shared by the methods. The write methods catch every exception and report
 * it only as false, and nothing here undoes rows already written before the failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using SqlServerDAL;

namespace BLL
{
    public class ProjectApply
    {
        /// <summary>
        /// Shared by the six-argument Insert and InsertPartPage for reads and writes on the project
        /// detail table.
        /// </summary>
        XmmxDal xmmxdal = new XmmxDal();
        ProjectSummaryDal projectsummarydal = new ProjectSummaryDal();
        TaskdivideDal taskdividedal = new TaskdivideDal();
        /// <summary>
        /// Used only by the five-argument Insert, for the task-budget list.
        /// </summary>
        BudgetingDal taskBudgetingDal = new BudgetingDal();
        SpendinglistDal spendinglistdal = new SpendinglistDal();


        /// <summary>
        /// 新增项目信息
        /// </summary>
        public bool Insert(string userid, XmmxModel WordEntity, List<ProjectSummaryModel> projectsummaryList, List<TaskdivideModel> taskdivideList, List<SpendinglistModel> spendinglistList, string prjYear)
        {
            // Any exception in the steps below ends the call with false. DAL calls that already
            // ran keep their effect, so a failure midway can leave the detail row saved while some
            // lists are only partly replaced.
            try
            {
                List<XmmxModel> xmmxList = new List<XmmxModel>();
                string xmbh_id = WordEntity.Xmbh;
                // A non-empty result means a detail row already exists for this Xmbh, which
                // selects UpdateByID over Insert. Both branches then write an operation log for
                // the same project id and user.
                xmmxList = xmmxdal.QueryByXmbh(xmbh_id);
                if (xmmxList.Count > 0)
                {
                    //存在修改之前的记录
                    xmmxdal.UpdateByID(WordEntity);//此处修改项目明细表
                    //添加日志
                    OperlogModel log = new OperlogModel();
                    log.UserID = userid;
                    log.Ccode = 8;//将操作类型改为修改
                    log.Projectid = WordEntity.Xmbh;
                    OperLogBLL operlog = new OperLogBLL();
                    operlog.Insertlog(log);
                }
                else
                {
                    //不存在则直接插入
                    xmmxdal.Insert(WordEntity);
                    //添加日志
                    OperlogModel log = new OperlogModel();
                    log.UserID = userid;
                    log.Ccode = 7;//将操作类型改为添加
                    log.Projectid = WordEntity.Xmbh;
                    OperLogBLL operlog = new OperLogBLL();
                    operlog.Insertlog(log);
                }

                #region projectSummary
                //插入项目总表
                if (projectsummaryList.Count > 0)
                {
                    // All deletes run before any insert. If two entries share an Xmbh and delete
                    // and insert were interleaved, the second entry's delete would remove the row
                    // just inserted for the first; with two passes both rows survive. Existence is
                    // checked by Xmbh alone, but the delete is limited to prjYear.
                    for (int i = 0; i < projectsummaryList.Count; i++)
                    {
                        string summaryXmbh = projectsummaryList[i].Xmbh.ToString();
                        bool bExist = projectsummarydal.QueryProjectSummaryByID(summaryXmbh);
                        if (bExist)//判断总表中是否存在记录若是则先删去再添加
                        {
                            projectsummarydal.DeleteProjectSummary(summaryXmbh, prjYear);
                        }

                    }
                    for (int j = 0; j < projectsummaryList.Count; j++)
                    {
                        // Every entry is inserted here, with no year or company filter, unlike the
                        // five-argument overload.
                        projectsummarydal.Insert(projectsummaryList[j]);
                    }
                }
                #endregion
                #region task divide
                //插入项目分解表
                if (taskdivideList.Count > 0)
                {
                    // Same two-pass replace for task-division rows, keyed by Projectid. Here the
                    // delete takes only the project id, not prjYear.
                    for (int i = 0; i < taskdivideList.Count; i++)
                    {
                        string projectid = taskdivideList[i].Projectid.ToString();
                        bool bExist = taskdividedal.QuerytaskdivideByID(projectid);
                        if (bExist)//判断项目分解是否存在
                        {
                            taskdividedal.Deletetaskdivide(projectid);
                        }
                    }
                    for (int j = 0; j < taskdivideList.Count; j++)
                    {
                        taskdividedal.Insert(taskdivideList[j]);

                    }
                }
                #endregion
                #region  spendinglist
                //插入经费预算表
                if (spendinglistList.Count > 0)
                {
                    // Spending rows are deleted per Projectid and prjYear before the inserts, like
                    // the year-scoped delete on the summary table.
                    for (int i = 0; i < spendinglistList.Count; i++)
                    {
                        string projectid = spendinglistList[i].Projectid.ToString();
                        bool bExist = spendinglistdal.QueryspendinglistByID(projectid);
                        if (bExist)//判断经费预算表是否存在
                        {
                            spendinglistdal.Deletespendinglist(projectid, prjYear);
                        }

                    }
                    for (int j = 0; j < spendinglistList.Count; j++)
                    {
                        spendinglistdal.Insert(spendinglistList[j]);
                    }
                }
                #endregion
                // true only means no exception was thrown; the return values of the individual DAL
                // calls are not inspected.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 修改保存项目信息
        /// </summary>
        /// <param name="WordEntity"></param>
        /// <returns></returns>
        public bool updateApplySave(XmmxModel WordEntity)
        {
            // Returns WordUtil.UpdateByID's result unchanged. Unlike Insert, it writes no log and
            // catches nothing.
            return WordUtil.UpdateByID(WordEntity);
        }

        /// <summary>
        /// 判断项目明细是否存在
        /// </summary>
        /// <returns></returns>
        public bool IsExistXmmx(string  xmbh)
        {
            bool flag = xmmxdal.IsExistXmmx(xmbh);
            return flag;
        }

        /// <summary>
        /// 选择阶段
        /// </summary>
        public bool InsertPartPage(XmmxModel xmmxmodel)
        {

            try
            {
                string xmbh = xmmxmodel.Xmbh;
                XmmxModel wordentity = new XmmxModel();
                // Looks up the stored row for this Xmbh; null means none exists yet and selects
                // the partial insert.
                wordentity = xmmxdal.SelectPageModelByID(xmbh);
                if (wordentity != null)
                {
                    // Copies the stored Bz onto the caller's model before the partial update, so
                    // the stored Bz is written back instead of whatever the caller set. This
                    // changes the object that was passed in.
                    xmmxmodel.Bz = wordentity.Bz;
                    xmmxdal.UpdatePartXmmx(xmmxmodel);
                }
                else
                {
                    xmmxdal.InsertPartXmmx(xmmxmodel);
                }
                return true;
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Replaces summary, task-division, spending and task-budget rows without touching the
        /// detail row or writing a log. Sqrq is stamped with prjYear, and the summary and spending
        /// tables receive only entries whose Year equals prjYear.
        /// </summary>
        public bool Insert(List<ProjectSummaryModel> projectsummaryList, List<TaskdivideModel> taskdivideList, List<SpendinglistModel> spendinglistList, List<TaskBudGetingModel> taskBudgeting, string prjYear)
        {
            try
            {


                if (projectsummaryList.Count > 0)
                {

                    for (int i = 0; i < projectsummaryList.Count; i++)
                    {
                        string xmbh = projectsummaryList[i].Xmbh.ToString();
                        bool bExist = projectsummarydal.QueryProjectSummaryByID(xmbh);
                        if (bExist)//判断总表中是否存在记录若是则先删去再添加
                        {
                            projectsummarydal.DeleteProjectSummary(xmbh, prjYear);
                        }

                    }

                    // Tracks the companies already written during this call, so only the first
                    // qualifying entry per Company is inserted. With prjYear Y, the entries (A,Y),
                    // (A,Y), (B,Z), (B,Y) insert the first A and the last B.
                    List<string> insertedCompanies = new List<string>();
                    for (int j = 0; j < projectsummaryList.Count; j++)
                    {
                        // Sqrq is overwritten on the caller's object before the test, so the
                        // comparison in effect checks Year against prjYear.
                        projectsummaryList[j].Sqrq = prjYear;
                        if (!insertedCompanies.Contains(projectsummaryList[j].Company)&&(projectsummaryList[j].Sqrq==projectsummaryList[j].Year))
                        {
                            projectsummarydal.Insert(projectsummaryList[j]);
                            insertedCompanies.Add(projectsummaryList[j].Company);
                        }
                    }
                }

                //插入项目分解表
                if (taskdivideList.Count > 0)
                {
                    for (int i = 0; i < taskdivideList.Count; i++)
                    {
                        string projectid = taskdivideList[i].Projectid.ToString();
                        bool bExist = taskdividedal.QuerytaskdivideByID(projectid);
                        if (bExist)//判断项目分解是否存在
                        {
                            taskdividedal.Deletetaskdivide(projectid);
                        }
                    }
                    for (int j = 0; j < taskdivideList.Count; j++)
                    {
                        taskdividedal.Insert(taskdivideList[j]);
                    }
                }
                //插入经费预算表
                if (spendinglistList.Count > 0)
                {
                    for (int i = 0; i < spendinglistList.Count; i++)
                    {
                        string projectid = spendinglistList[i].Projectid.ToString();
                        bool bExist = spendinglistdal.QueryspendinglistByID(projectid);
                        if (bExist)//判断经费预算表是否存在
                        {
                            spendinglistdal.Deletespendinglist(projectid, prjYear);
                        }

                    }
                    // At most one spending entry is inserted, because the loop stops at the first
                    // entry whose Year equals prjYear. With years Z, Y, Y and prjYear Y only the
                    // second entry is written. If none match, nothing is inserted, although
                    // matching stored rows were already deleted above.
                    for (int j = 0; j < spendinglistList.Count; j++)
                    {
                        spendinglistList[j].Sqrq = prjYear;
                        if (spendinglistList[j].Sqrq == spendinglistList[j].Year)
                        {
                            spendinglistdal.Insert(spendinglistList[j]);
                            break;
                        }
                    }
                }



                // Task-budget rows follow the same delete-then-insert pattern through
                // BudgetingDal, keyed by Projectid with no year argument.
                if (taskBudgeting.Count > 0)
                {
                    for (int i = 0; i < taskBudgeting.Count; i++)
                    {
                        string projectid = taskBudgeting[i].Projectid.ToString();
                        bool bExist = taskBudgetingDal.QuerytaskdivideByID(projectid);
                        if (bExist)//判断项目分解是否存在
                        {
                            taskBudgetingDal.Deletetaskdivide(projectid);
                        }
                    }
                    for (int j = 0; j < taskBudgeting.Count; j++)
                    {
                        taskBudgetingDal.Insert(taskBudgeting[j]);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
