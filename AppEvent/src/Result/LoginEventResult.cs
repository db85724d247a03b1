/*
 * Serializable login event result carrying an AccountDto, whose overrides build fresh fault or
 * success results named by the base class's constants.
 */
using System;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result
{
    [Serializable]
    public class LoginEventResult : EventResult
    {
        public AccountDto Account;
        public LoginEventResult(string eventName) : base(eventName)
        {

        }
        public override EventResult FaultResult()
        {
            // The new instance's Account starts null, so a fault result holds no account.
            return new LoginEventResult(EventResult.Fault);
        }

        public override EventResult SuccessResult()
        {
            return new LoginEventResult(EventResult.Result);
        }
    }
}
