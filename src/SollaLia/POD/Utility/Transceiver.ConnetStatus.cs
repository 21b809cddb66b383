namespace SollaLia.POD.Utility
{
    internal partial class Transceiver
    {
        /// <summary>
        /// Status passed by ConnectSync/ConnectAsync: OK is WebExceptionStatus.Success (0); any
        /// other value is a WebExceptionStatus or an HTTP status code.
        /// </summary>
        public enum ConnetStatus : int
        {
            OK = 0
        }
    }
}
