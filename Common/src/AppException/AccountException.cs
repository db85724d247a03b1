using System;

namespace Common.AppException
{
    /// <summary>
    /// Carries only a message, with no inner exception.
    /// </summary>
    public class AccountException : Exception
    {
        public AccountException(String message) : base(message) {
        }
    }
}
