namespace GalviDex.Base
{
    /// <summary>
    /// The running application. (Data core part: only the provider; the forms part adds the rest.)
    /// </summary>
    public class WTApplication
    {
        /// <summary>
        /// The application's data provider: the default instance of WTDataProvider.
        /// </summary>
        public static WTDataProvider WTDP
        {
            get { return WTDataProvider.GetDefaultInstance(); }
        }
    }
}
