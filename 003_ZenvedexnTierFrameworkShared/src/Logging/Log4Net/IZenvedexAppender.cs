using log4net.Appender;

namespace Zenvedex.nTier.Framework.Shared.Logging.Log4Net
{
    /// <summary>
    /// A Messenger Appender
    /// </summary>
   public interface IZenvedexAppender: IAppender    
   {

       string ApplicationName { get; set; }
   
   }
}
