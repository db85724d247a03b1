/*
 * Response for expense events, with a single ExpenseDto in Item and a list in Items.
 */
using System;
using System.Collections.Generic;
using RemoteAppEvent.Event;
using RemoteDto;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class ExpenseEventResult : EventResult<ExpenseEventResult>
    {
        public ExpenseDto Item { get; set; }
        public List<ExpenseDto> Items { get; set; }
    }
}
