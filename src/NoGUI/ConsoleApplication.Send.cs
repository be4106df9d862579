using IRManager.Model;
using IRManager.Persistance.Exceptions;
using IRManager.Persistance.Factories;
using IRManager.Services;
using IRManager.Sources.LicenceManagement;
using JALTANIX.Logging;

namespace IRManager.NoGUI
{
    public static partial class ConsoleApplication
    {
        /// <summary>
        /// Behind the licence check, sends the code of this name, else the group of this name; the
        /// refusal or a name that neither has is logged.
        /// </summary>
        public static void Send(string name)
        {
            ILogger logger = new Logger(typeof(ConsoleApplication));
            Licence licence = Licence.Get();
            if (licence == null || !licence.IsLicenceActivated())
            {
                logger.LogError("The licence is not activated: " + name + " is not sent.");
                return;
            }

            AbstractDAOFactory factory = AbstractDAOFactory.GetDAOFactory();
            try
            {
                EmitterServices.Emit(factory.GetIRCodeDAO().ResearchByName(name), 1);
                return;
            }
            catch (IRCodeNotFoundException)
            {
            }

            IRGroup iRGroup = factory.GetIRGroupDAO().ResearchByName(name);
            if (iRGroup != null)
            {
                EmitterServices.Emit(iRGroup, 1);
            }
            else
            {
                logger.LogError("No code or group is named " + name + ".");
            }
        }
    }
}
