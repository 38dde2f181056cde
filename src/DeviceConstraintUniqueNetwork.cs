/*
 * Validation rule that fails when another enabled Network section has the same server, port and
 * channel as the section being checked, and sets ValidationMessage to name the clashing host:port.
 */
using System.Windows.Forms;

namespace evbelor
{
    public class DeviceConstraintUniqueNetwork : DeviceConstraint
    {
        public override bool Validate(VcomSection[] vcomSections, VcomSection vcomSectionToCheck)
        {
            ValidationMessage = "";
            foreach (VcomSection vcomSection in vcomSections)
            {
                // If either the checked section or the listed one is disabled, the pair never
                // conflicts.
                if (vcomSectionToCheck.Enabled && vcomSection.Enabled)
                {
                    // Reference comparison skips the checked section itself in the list.
                    if (vcomSectionToCheck != vcomSection && vcomSectionToCheck.DeviceType == DeviceType.Network && vcomSection.DeviceType == DeviceType.Network)
                    {
                        DeviceConfigNetwork dcVcomToCheck = (DeviceConfigNetwork)vcomSectionToCheck.DeviceConfig;
                        DeviceConfigNetwork dcVcom = (DeviceConfigNetwork)vcomSection.DeviceConfig;

                        if ((dcVcomToCheck.Server == dcVcom.Server && dcVcomToCheck.Port == dcVcom.Port && dcVcomToCheck.Channel == dcVcom.Channel))
                        {
                            ValidationMessage = "Duplicate network configuration '" + dcVcom.Server + ":" + dcVcom.Port + "' detected. There must be a 1 to 1 relation between VCOM and device (host:port, channel)!";
                            return false;
                        }
                    }
                }
            }

            return true;
        }
    }
}
