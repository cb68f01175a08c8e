using System;
using System.Reflection;

namespace BrireVel.Common.ContactProviders.Nokia
{
    /// <summary>
    /// Owns a NokiaConnection and, when created through the factory, the application domain the
    /// connection was created in.
    /// </summary>
    public class NokiaConnectionAppProvider:IDisposable
    {
    
        #region Member Variables

        NokiaConnection _nokiaConnection;
        AppDomain _appDomain;
        #endregion

        #region Ctr\Dtr

        public NokiaConnectionAppProvider()
        {
            _nokiaConnection = new NokiaConnection();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // The connection is disconnected before its application domain is unloaded. Setting
            // fields to null makes a second Dispose do nothing.
            if (_nokiaConnection != null)
            {
                _nokiaConnection.Disconnect();
                _nokiaConnection = null;
            }

            if (_appDomain != null)
            {
                AppDomain.Unload(_appDomain);
                _appDomain = null;
            }
        }

        #endregion

        #region Static Methods

        public static NokiaConnectionAppProvider CreateNokiaConnectionAppProvider()
        {
            //create new app domain
            AppDomain appDomain = AppDomain.CreateDomain("NokiaConnectionAppProvider" + System.Guid.NewGuid().ToString());

            //create instance of nokia connection provider, with its connection inside the new app domain
            NokiaConnectionAppProvider nokiaConnectionAppProvider = new NokiaConnectionAppProvider();
            nokiaConnectionAppProvider._nokiaConnection = appDomain.CreateInstanceAndUnwrap(Assembly.GetExecutingAssembly().FullName,
                typeof(NokiaConnection).FullName) as NokiaConnection;

            //hang onto app domain
            nokiaConnectionAppProvider.AppDomain = appDomain;
            return nokiaConnectionAppProvider;
        }
        #endregion
        
        #region Properties

        public NokiaConnection NokiaConnection
        {
            get { return _nokiaConnection; }
        }

        AppDomain AppDomain
        {
            get { return _appDomain; }
            set { _appDomain = value; }
        }

        #endregion

    }
 
}
