namespace BaseInterfaces.Enums
{
    public enum ConfigurationModes
    {
        /// <summary>
        /// Offline is 0; the members after it number implicitly, so insert new ones only at the
        /// end.
        /// </summary>
        Offline = 0,
        Run,
        LiveRun,
        LiveOffline,
        Busy,
        /// <summary>
        /// <para>The device is activating and releasing the trigger continuously with no LQL enabled</para>
        /// <para>The PC application restarts the offline mode untill completion of the cycle</para>
        /// </summary>
        ContinuousOffline,
        /// <summary>
        /// <para>The device is activating and releasing the trigger continuously with LQL enabled</para>
        /// <para>The PC application restarts the livemode untill completion of the cycle</para>
        /// </summary>
        ContinuousLiveOffline
    }
}
