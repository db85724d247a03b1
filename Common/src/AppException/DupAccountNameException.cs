/*
 * A distinct exception type; it only passes its message to Exception.
 */
using System;

namespace Common.AppException
{
    public class DupAccountNameException : Exception
    {
        public DupAccountNameException(String message) : base(message) {
        }
    }
}
