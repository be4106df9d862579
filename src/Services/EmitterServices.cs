/*
 * Sends IR codes through the USB-UIRT service. For one IRCode, it chooses the stored code by Flag,
 * sends it, rotates and saves Flag, and then sends the stop code if one is set. For a group, it
 * does this for each code in order. Both methods return false.
 */
using IRManager.Model;
using IRManager.Persistance.Factories;

namespace IRManager.Services
{
    class EmitterServices
    {
        /// <summary>
        /// Method who emits ircodes with an IRCode, relisted by the flag value.
        /// </summary>
        public static bool Emit(IRCode iRCode, int nbEmits)
        {
            int maxIRCodes = iRCode.GetNbCodes();

            string ircode = null;

            if (iRCode.Flag == 1)
            {
                ircode = iRCode.Code;
            }

            if (iRCode.Flag == 2)
            {
                ircode = iRCode.Code2;
            }

            if (iRCode.Flag == 3)
            {
                ircode = iRCode.Code3;
            }

            USBuirtServices uSBuirtServices = USBuirtServices.GetUSBuirtServices();

            uSBuirtServices.SendIRCodeNonBlocking(ircode, nbEmits);

            // Rotates Flag through 1 to GetNbCodes: if that returns 2, successive emits use 1, 2,
            // 1, 2. A Flag outside 1 to 3 sends a null code.
            if (iRCode.Flag < maxIRCodes)
            {
                iRCode.Flag += 1;
            }
            else
            {
                iRCode.Flag = 1;
            }

            AbstractDAOFactory.GetDAOFactory().GetIRCodeDAO().Update(iRCode);

            if (iRCode.CodeStop != null && !iRCode.CodeStop.Equals(""))
            {
                USBuirtServices.GetUSBuirtServices().SendIRCodeNonBlocking(iRCode.CodeStop, nbEmits);
            }

            return false;
        }

        /// <summary>
        /// Method who emits following an order ircodes with an IRGroup
        /// </summary>
        public static bool Emit(IRGroup iRGroup, int nbEmits)
        {
            foreach (IRCode iRCode in iRGroup.IRCodes)
            {
                Emit(iRCode, nbEmits);

                // Each Emit already waits for its sends to finish, and this pause then separates
                // consecutive codes of the group.
                System.Threading.Thread.Sleep(200);
            }

            return false;
        }
    }
}
