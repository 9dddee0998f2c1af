namespace MediaLibrary
{
    /// <summary>
    /// Plain int constants rather than enum members, so any numeric status can be compared against
    /// them.
    /// </summary>
    public class RtspStatusCode
    {
        //1xx: Informational - Request received, continuing process

        //2xx: Success - The action was successfully received, understood, and accepted

        //3xx: Redirection - Further action must be taken in order to complete the request

        //4xx: Client Error - The request contains bad syntax or cannot be fulfilled

        //5xx: Server Error - The server failed to fulfill an apparently valid request
        public const int Continue = 100;
        /// <summary>
        /// Every Send*Cmd except pause, GET_PARAMETER and teardown throws when the reply is
        /// anything but this code.
        /// </summary>
        public const int Ok = 200;
        public const int Created = 201;
        public const int MultipleChoices = 300;
        public const int BadRequest = 400;
        /// <summary>
        /// Send retries once with credentials when a reply carries this code together with a
        /// challenge.
        /// </summary>
        public const int Unauthorized = 401;
        public const int InvalidParameter = 451;
        public const int IllegalConferenceIdentifier = 452;
        public const int SessionNotFound = 454;
        public const int MethodNotValidInThisState = 455;
        public const int HeaderFieldNotValid = 456;
        public const int InternalServerError = 500;
        public const int ServiceUnavailable = 503;
        public const int GatewayTimeout = 504;
        public const int OptionNotSupport = 551;
    }
}
