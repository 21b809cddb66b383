namespace SollaLia.Foundation.Satellite
{
    /// <summary>
    /// Status handed to a billing plugin's callers. OK is 0, as is the payment server's own
    /// success Status, which YoeBilling passes through. A store failure is CantBuyEvent plus the
    /// store's failure-reason number, so CantBuyEvent keeps room above it.
    /// </summary>
    public enum BillingStatus : int
    {
        OK = 0,
        // Missing or malformed purchase data
        InvalidParam = 1,
        // No store for this channel, or its data could not be had
        NotSupported = 2,
        // The payment server was not reached or refused the receipt
        SatelliteError = 3,
        CantBuyEvent = 100
    }

    /// <summary>
    /// Outcome of a Satellite login request on the client side. Successed (0) is the transceiver's
    /// "request answered"; a failed request reports the WebExceptionStatus (1 to 20) or HTTP code
    /// instead, so the client's own failures are numbered apart from both.
    /// </summary>
    public enum ConnectMagSatelliteState : int
    {
        Successed = 0,
        // The reply could not be read as the expected JSON
        ParseDataFailed = 1001,
        // No device ID, or not signed in
        DeviceIdError = 1002,
        // The request is not allowed for this kind of account (e.g. a guest)
        InputDataError = 1003,
        // The third-party sign-in gave nothing
        ThirdPartyFailure = 1004
    }

    /// <summary>
    /// The "Status" field of a Satellite server reply.
    /// </summary>
    public enum Status : int
    {
        Successed = 0
    }
}
