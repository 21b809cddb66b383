/*
 * A SatelliteLogin implementation that does nothing. Property reads return false with a null
 * value, writes return false, and Login reports a null result to its callback at once.
 */
namespace SollaLia.Foundation.Satellite
{
    public class NullLogin : SatelliteLogin
    {        
        public NullLogin()
        {}

        bool SatelliteLogin.GetProperty(string propertyName
                                       , out object value
                                       , params object[] parameters)
        {
            value = null;
            return false;
        }

        void SatelliteLogin.Login(ThirdLoginResultDel callback
                                 , params object[] parameters)
        {
            // The callback runs synchronously on the caller's thread, before Login returns.
            callback(null);
        }

        bool SatelliteLogin.SetProperty(string propertyName
                                       , object value
                                       , params object[] parameters)
        {
            return false;
        }
    }
}
