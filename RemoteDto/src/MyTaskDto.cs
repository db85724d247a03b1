/*
 * Holds a task with its assignee, priority and due date, and derives its state from the
 * IsCancelled, IsFinished and InProgress flags. Status and StatusLabel rank the flags the same
 * way: cancelled before finished, finished before in progress, in progress before new. They differ
 * on overdue: Status reports it only for a task in progress, while StatusLabel reports it for any
 * task that is neither cancelled nor finished.
 */
using Common;
using Common.Util;
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class MyTaskDto : TrackableDto
    {

        public string Title { get; set; }
        public string Details { get; set; }
        public bool IsFixed { get; set; }
        public DateTime? DueDate { get; set; }

        public string AssignedTo { get; set; }
        public Priority Priority { get; set; }

        public bool IsCancelled { get; set; }
        public bool IsFinished { get; set; }
        public bool InProgress { get; set; }
        public string ResultMsgId { get; set; }
        public string RefId { get; set; }
        public string RefType { get; set; }

        public string VenderId { get; set; }
        public MyCommentDto ResultMsg { get; set; }
        public AccountDto Assigned { get; set; }
        


        /// <summary>
        /// True only when none of the three state flags is set.
        /// </summary>
        [JsonIgnore]
        public bool IsNew {
            get
            {
                return !IsCancelled && !IsFinished && !InProgress;
            }
        }
        [JsonIgnore]
        public string TitleLabel
        {
            get
            {
                if(string.IsNullOrEmpty(Title))
                {
                    return "No Title";
                }
                return Title;
            }
        }

        /// <summary>
        /// Overdue starts the day after the due date, because both sides are cut to whole dates: a
        /// task due today still reports InProgress.
        /// </summary>
        [JsonIgnore]
        public TaskStatus Status
        {
            get
            {
                
                if(IsCancelled)
                {
                    return TaskStatus.Cancelled;
                }else if(IsFinished)
                {
                    return TaskStatus.Finished;
                }else if(InProgress)
                {
                    if(DueDate.HasValue)
                    {
                        if(DateTime.Now.Date > DueDate.Value.Date)
                        {
                            return TaskStatus.Overdue;
                        }
                    }
                    return TaskStatus.InProgress;
                }else
                {
                    return TaskStatus.New;
                }
            }

        }

        /// <summary>
        /// Returns fixed Chinese labels, not resource strings. A new task past its due date gets
        /// the overdue label here, while Status gives New for it.
        /// </summary>
        [JsonIgnore]
        public string StatusLabel
        {
            get
            {
                string str = "";
                
                if (!IsCancelled && !IsFinished)
                {
                    if (DueDate.HasValue)
                    {
                        if (DateTime.Now.Date > DueDate.Value.Date)
                        {
                            return "逾期";
                        }
                    }
                }
                if (IsCancelled)
                {
                    str = "已取消";

                }
                else if (IsFinished)
                {
                    str = "已完成";

                }
                else if (InProgress)
                {
                    str = "进行中";

                }
                else
                {
                    str = "新任务";

                }
                return str;
            }
        }


        [JsonIgnore]
        public string PriorityLabel
        {
            get
            {
                return EnumUtil.GetEnumDesc(Priority);
            }
        }

        /// <summary>
        /// Formats as a four-digit year, month and day joined by hyphens; empty when there is no
        /// due date.
        /// </summary>
        [JsonIgnore]
        public string DueDateAsStr
        {
            get
            {
                if (DueDate.HasValue)
                {
                    return string.Format("{0:yyyy-MM-dd}", DueDate);
                }else
                { return ""; }
                 
            }
        }
        
    }


    
}
