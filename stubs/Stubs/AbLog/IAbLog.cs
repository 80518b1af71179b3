// Stand-in for the maker's logging library (AbLog): the logger interface that the project calls.
using System;

namespace AbLog.Commons.Interfaces
{
    public interface IAbLog
    {
        void Debug(string message);
        void Info(string message, Exception exception = null);
        void Warn(string message);
        void Error(Exception exception);
        void Error(string message, Exception exception = null);
    }
}
