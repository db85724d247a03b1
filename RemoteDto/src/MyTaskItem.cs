/*
 * Extends MyTaskDto with an AssignedToName string for the assignee's name.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class MyTaskItem : MyTaskDto
    {
        public string AssignedToName {get;set;}
    }
}
