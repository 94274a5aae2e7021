/*
 * Exception carrying a debug text and a ServiceExceptionType that catch sites can inspect. It
 * passes no message to the base Exception.
 */
using System;

namespace LandeRa.Code
{
    public class ServiceException : Exception
    {
        private string _debugInfo;
        private ServiceExceptionType _exceptionType;

        public string DebugInfo
        {
            get { return _debugInfo; }
            set { _debugInfo = value; }
        }

        public ServiceExceptionType ExceptionType
        {
            get { return _exceptionType; }
            set { _exceptionType = value; }
        }

        /// <summary>
        /// Leaves DebugInfo null and ExceptionType at its enum default.
        /// </summary>
        public ServiceException()
        {
        }

        public ServiceException(string debugInfo, ServiceExceptionType exceptionType)
        {
            this.DebugInfo = debugInfo;
            this.ExceptionType = exceptionType;
        }
    }
}
