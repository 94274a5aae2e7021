/*
 * Exception thrown by Broadcast.MakeBroadcast when a video's detail response lists no formitaeten.
 * It carries only an optional debug text.
 */
using System;

namespace LandeRa.Code
{
    public class StreamException : Exception
    {
        private string _debugInfo;
        private ServiceExceptionType _exceptionType;

        public string DebugInfo
        {
            get { return _debugInfo; }
            set { _debugInfo = value; }
        }

        public StreamException()
        {
        }

        public StreamException(string debugInfo)
        {
            this.DebugInfo = debugInfo;
        }
    }
}
