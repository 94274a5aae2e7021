/*
 * Stand-in for Windows Media Center's add-in API (Microsoft.MediaCenter.Hosting): the host that
 * loads an add-in and the context it launches it in. ReturnToApplication and CloseApplication are
 * recorded.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.MediaCenter.Hosting
{
    public interface IAddInModule
    {
        void Initialize(Dictionary<string, object> appInfo, Dictionary<string, object> entryPointInfo);

        void Uninitialize();
    }

    public interface IAddInEntryPoint
    {
        void Launch(AddInHost host);
    }

    public class AddInHost
    {
        private readonly MediaCenterEnvironment _mediaCenterEnvironment = new MediaCenterEnvironment();
        private readonly ApplicationContext _applicationContext = new ApplicationContext();

        public MediaCenterEnvironment MediaCenterEnvironment
        {
            get { return _mediaCenterEnvironment; }
        }

        public ApplicationContext ApplicationContext
        {
            get { return _applicationContext; }
        }
    }

    public class ApplicationContext
    {
        private readonly Dictionary<string, object> _entryPointInfo = new Dictionary<string, object>();

        public ApplicationContext()
        {
            IsForegroundApplication = true;
        }

        public IDictionary<string, object> EntryPointInfo
        {
            get { return _entryPointInfo; }
        }

        public bool IsForegroundApplication { get; set; }

        public bool ReturnedToApplication { get; private set; }

        public bool IsClosed { get; private set; }

        /// <summary>
        /// Here this only sets ReturnedToApplication, whereas Media Center brings the add-in back
        /// to the foreground. Likewise CloseApplication only sets IsClosed, where the host would
        /// close the add-in.
        /// </summary>
        public void ReturnToApplication()
        {
            ReturnedToApplication = true;
        }

        public void CloseApplication()
        {
            IsClosed = true;
        }
    }
}
