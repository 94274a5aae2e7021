using System;
using System.Drawing;

using System.Collections.Generic;
using Microsoft.MediaCenter.Hosting;

namespace LandeRa
{
    using LandeRa.Code;
    using Microsoft.MediaCenter;

    public class MyAddIn : IAddInModule, IAddInEntryPoint
    {
        #region IAddInModule Members

        /// <summary>
        /// This method will be called right after the AddIn DLL is actually  
        ///  loaded into the client's appdomain.  This is the first method that
        /// is called on any AddIn.  It will be called before any AddInEntryPoints
        /// are called.
        /// </summary>
        public void Initialize(Dictionary<String, Object> appInfo, Dictionary<String, Object> entryPointInfo)
        {
        }


        /// <summary>
        /// This method is called when the Media Center application is shutting down.
        /// This is the last method that will be called on AddIns and is called just
        /// before AddIn DLLs are unloaded in the Media Center client's appdomain.
        /// </summary>
        public void Uninitialize()
        {
            if (Settings.DoLogging)
            {
                Logger.Log("Application stopped");
            }
        }

        #endregion

        #region IAddInEntryPoint Members

        /// <summary>
        /// Called when a AddIn (specified by an ApplicationDescriptor) is being
        /// launched. In this method the AddIn can initialize any UI and display it.
        /// </summary>
        public void Launch(AddInHost host)
        {
            // is this Launch caused by preview of ehome
            if (((Dictionary<string, object>)host.ApplicationContext.EntryPointInfo).ContainsKey("context"))
            {
                Settings.IsPreview = (((Dictionary<string, object>)host.ApplicationContext.EntryPointInfo)["context"]).ToString() == "preview";
            }
            
            Settings.Init();

            if (Settings.DoLogging)
            {
                Logger.Log("Application started");
            }

            Application.Make(host, new JALRINOSession());

            host.MediaCenterEnvironment.BackgroundColor = Color.Black;

            Update forUpdate = Update.Current;
            // erst updaten, dann init..
            try
            {
                forUpdate = Application.Current.RestAgent.IsUpdateAvailable(Settings.UpdateUrl, Settings.CurrentClientVersion);
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }

            Application.Current.Configure();
            
            if (forUpdate == Update.NewClient && Settings.DontShowHint == false)
            {
                Application.Current.Session.GoTo(PageRequest.MAKE("resx://LandeRa/LandeRa.Resources/NewClient"));
                return;
            }
            else if (forUpdate == Update.NewInterface)
            {
                Application.Current.Session.GoTo(PageRequest.MAKE("resx://LandeRa/LandeRa.Resources/NewInterface"));
                return;
            }

            Application.Current.MediaStart();
        }
        #endregion
    }
}
